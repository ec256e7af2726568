/*
 * Trigger choices are numbered 0 to 3, with None as the default zero.
 */
namespace AppFrameWork
{
    public enum SCOPE_TRIGGER
    {
        None = 0,
        End_Of_ASK = 1,
        Start_Of_FSK = 2,
        End_Of_FSK = 3,
    }
}
