/*
 * Names TPR configuration items as implicit values counting from 0, so RPOffsetValue is 0 and
 * Enable_Debug_DMA is 31. Inserting a member in the middle shifts every later value.
 */
namespace AppFrameWork
{
    /// <summary>
    /// Enum values for all TPR Configuration Item
    /// </summary>
    public enum ConfigurationItem
    {
       /// <summary>
       /// As the member with value 0, RPOffsetValue is also the default value of this enum type.
       /// </summary>
       RPOffsetValue ,
       Maximum_Power_Value,
       Guaranteed_Power_Value,
       Enable_Qf_Valfrom_UI,
       QF_Value,
       RF_Value,
       PlotEyeDiagram,
       MPP_PRECT_Offset,
       CoilModulation_128KHz,
       CoilModulation_360KHz,
       Enable_DMA1,
       Enable_DebugSubsample,
       DMA_Subsample,
       Enable_PacketLog,
       MPP_C3Based_board_Offset,
       PLAP_Enable,
       PLAP_AlphaFM,
       PLAP_AlphaFMDC,
       PLAP_Gcoil,
       TestCaseRetryCount,
       TestExecutionTimeout,
       DisplayAssertionRawdata,
       CoilOffsetFromJsonFile,
       enableEyeDebugCSV,
       enableCoilpktopkValue,
       enableInternalMeasurements,
       AttachVolt_in_mV,
       DetachVolt_in_mV,
       SeqInitiateThresholdVolt_in_mV,
       Enable_MPPTPR_FE_REV1_ModulationConfig,
       DebugFSKCyles,
       Enable_Debug_DMA
    }
}
