/*
 * Two plain enums: application modules, with NONE last, and running modes.
 */
namespace AppFrameWork
{
    public enum AppModule
    {
        C3_TPR,
        C3_TPT,
        MPP_TPR,
        MPP_TPT,
        NONE
    }


    public enum AppRunningMode
    {
        None,
        TestCaseMode,
        ExerciserMode
    }
}
