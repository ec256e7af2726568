/*
 * DMA request choices for a test case, valued 0 to 3.
 */
namespace AppFrameWork
{
    public enum DmaReqForTestCase
    {
        FullDma,
        Dma1,
        Dma2,
        Dma12
    }
}
