/*
 * Interrupt flags, one bit each from 0x00001 up to 0x40000, so they can be combined with bitwise
 * OR into one mask and tested with AND. For example, ObjectDetected | ObjectRemoved gives 0x3.
 */
namespace AppFrameWork
{
    public enum Interrupt_Assertion
    {
        Intr_ObjectDetected = 0x00001,
        Intr_ObjectRemoved = 0x00002,
        Intr_ASKMod_PreambleDone = 0x00004,
        Intr_ASKMod_HeaderDone = 0x00008,
        Intr_ASKMod_MessageDone = 0x00010,
        Intr_ASKMod_TX_Done = 0x00020,
        Intr_FSK_DeMod_Start = 0x00040,
        Intr_FSK_DeMod_Response_Receive = 0x00080,
        Intr_FSK_DeMod_Data_Receive = 0x00100,
        Intr_FSK_DeMod_RX_Error = 0x00200,
        Intr_FSK_DeMod_Receiver_Response_Timeout = 0x00400,
        Intr_FPGA_Timer0_Done = 0x00800,
        Intr_FPGA_Timer1_Done = 0x01000,
        Intr_FPGA_Timer2_Done = 0x02000,
        Intr_MPkt_Tx_Done = 0x04000,
        Intr_FPGA_Timer3_Done = 0x08000,
        Intr_FPGA_Timer4_Done = 0x10000,
        /// <summary>
        /// These values are written with more hex digits but still continue the bit sequence:
        /// 0x20000 follows 0x10000.
        /// </summary>
        Intr_Coil_Connected = 0x00020000,
        Intr_Coil_Disconnected = 0x00040000
    }
}
