/*
 * Critical error codes 0 to 5: signal and packet stream errors for FP, FW and SW.
 */
namespace AppFrameWork
{
  public enum ErrorConstantEnum
   {
        CriticalError_FPSignalStream =0,
        CriticalError_FPPacketStream =1,
        CriticalError_FWSignalStream = 2,
        CriticalError_FWPacketStream = 3,
        CriticalError_SWSignalStream = 4,
        CriticalError_SWPacketStream =5
        
   } 
}
