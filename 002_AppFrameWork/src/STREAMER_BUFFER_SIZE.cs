/*
 * Each value equals the size number in its name, and zero is unnamed.
 */
namespace AppFrameWork
{
    public enum STREAMER_BUFFER_SIZE
    {
        DMA_Mem_Size1k = 1,
        DMA_Mem_Size8k = 8,
        DMA_Mem_Size16k = 16,
        DMA_Mem_Size32k = 32,
        DMA_Mem_Size62k = 62,
    }
}
