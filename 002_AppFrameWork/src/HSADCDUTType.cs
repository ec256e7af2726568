/*
 * Device type choices for HSADC, with NONE last at 7.
 */
namespace AppFrameWork
{
    public enum HSADCDUTType
    {
        Cons,
        Prov,
        DRP,
        PC,
        CP,
        Cable,
        VPD,
        NONE

    }

}
