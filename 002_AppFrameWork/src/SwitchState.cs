/*
 * OFF is zero and ON becomes 1, so an unset value means OFF.
 */
namespace AppFrameWork
{
    public enum SwitchState
    {
        OFF = 0,
        ON
    }
}
