/*
 * HSADC user data codes 0x01 to 0x0C in declared order, with NONE at 0x0F, leaving 0x0D and 0x0E
 * without a name.
 */
namespace AppFrameWork
{
    public enum HSADCUserDat
    {
        Tx_Group_1_C = 0x01,
        Tx_Group_2_C = 0x02,
        Tx_Group_3_C = 0x03,
        Tx_Group_1_SRC= 0x04,
        Tx_Group_2_SRC = 0x05,
        Tx_Group_1_SNK = 0x06,
        Tx_Group_3_SNK = 0x07,
        BusIdle_Noise = 0x08,
        Alt_0_1= 0x09,
        Cont_Zer = 0x0A,
        BitRate = 0x0B,
        EyeDig = 0x0C,
        NONE = 0x0F
    }
}
