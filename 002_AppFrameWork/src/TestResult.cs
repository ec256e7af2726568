/*
 * Values are explicit and not in numeric order: 3 and 10 are unused, and NA is 5.
 */
namespace AppFrameWork
{
    public enum TestResult
    {
        FAIL = 0,
        INCOMPLETE = 1,
        SKIPPED = 2,
        PASS = 4,
        RUNNING = 6,
        RESERVED = 7,
        NOT_RUN = 9,
        INCONCLUSIVE = 11,
        NOT_EXECUTED = 8,
        NA = 5
    }
}
