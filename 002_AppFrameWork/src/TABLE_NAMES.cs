/*
 * Holds fixed table name strings as const fields. C# copies const values into calling assemblies,
 * so changing one means rebuilding those assemblies.
 */
namespace AppFrameWork
{
    public static class TABLE_NAMES
    {
        public const string PACKET_LIST = "PacketList";
        public const string PACKET_DETAILS = "PacketDetails";
        public const string TEST_RESULTS_CONS = "TestResults";
        public const string EYE_DIAGRAM_FILE ="EyeDiagramImageTable";
        public const string TEST_DATA = "TestData";
        public const string PROP_TABLE_TestExec = "PropertyListAfterTestRun";
        public const string TEST_RESULT_PKTS = "TestResultPkts";
    }
}
