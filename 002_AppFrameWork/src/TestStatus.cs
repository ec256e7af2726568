/*
 * Status values run 0 to 8 in order, and Test_Null is zero.
 */
namespace AppFrameWork
{
    public enum TestStatus
    {
        Test_Null = 0,
        Test_Started,
        Test_Running,
        Test_Halt,
        Test_End,
        Test_Stop,
        DUT_Disconnected,
        Execution_Started,
        NONE
    }
}
