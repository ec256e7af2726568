/*
 * fclk_1_9 is 1 and fclk_2_1 is 2, and zero is unnamed.
 */
namespace AppFrameWork
{
    public enum fclk
    {
        fclk_1_9 = 1,
        fclk_2_1 = 2
    }
}
