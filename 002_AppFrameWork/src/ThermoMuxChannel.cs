/*
 * Channel numbers equal their values 1 to 8; Unknown is 255 and zero is unnamed.
 */
namespace AppFrameWork
{
    public enum ThermoMuxChannel
    {
        Channel_1 = 1,
        Channel_2 = 2,
        Channel_3 = 3,
        Channel_4 = 4,
        Channel_5 = 5,
        Channel_6 = 6,
        Channel_7 = 7,
        Channel_8 = 8,
        Unknown    = 255
    }
}
