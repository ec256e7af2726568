namespace AppFrameWork
{
    /// <summary>
    /// FSK Cycles in C3
    /// </summary>
    public enum FSK_CYCLES
    {
       /// <summary>
       /// None is 0, so Cycle_512 is 1, unlike the CycleConfiguration ordinals.
       /// </summary>
       None,
       Cycle_512,
       Cycle_256,
       Cycle_128,
       Cycles_64
    }
}
