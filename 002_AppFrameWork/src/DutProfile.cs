/*
 * Device profiles from BPP to MPP, with NONE last at 4.
 */
namespace AppFrameWork
{
    public enum DutProfile
    {
        BPP,
        EPP5,
        EPP,
        MPP,
        NONE
    }
}
