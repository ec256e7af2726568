/*
 * Run modes are numbered 0 to 3, and an unset value reads None.
 */
namespace AppFrameWork
{
    public enum Runtime_Config
    {
        None = 0,
        Once = 1,
        Continuous = 2,
        Stop = 3,
    }
}
