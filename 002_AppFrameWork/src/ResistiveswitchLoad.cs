/*
 * Each load has an explicit integer value in no numeric order; casting any other integer to this
 * enum gives an unnamed value, not an error.
 */
namespace AppFrameWork
{
    public enum ResistiveswitchLoad
    {
        BasicRL2 = 255,
        BasicRL3 = 2400,
        ASK_RCM_10R = 32,//10R
        ASK_RCM_100R = 100,//100R
        ASK_RCM_47R = 42,
        ASK_RCM_220R = 127,
        BasicRL16 = 16,
        BasicRL3R5 = 35,
        BasicRL820 = 820,
        BasicRL8R7 = 87,
        BasicRL10 = 10,
        BasicRL2200UF = 2200,
        Qfactor_180 = 180
    }
}
