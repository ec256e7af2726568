/*
 * On is 1 and Off is 0, so an unset value reads Off.
 */
namespace AppFrameWork
{
    public enum TurnOnOff
    {
        On = 1,
        Off= 0
    }
}
