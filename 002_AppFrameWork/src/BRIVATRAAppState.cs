/*
 * Two application states: remote, marked as server, or local.
 */
namespace AppFrameWork
{
    public enum BRIVATRAAppState
    {
        REMOTE,//server
        LOCAL
    }

}
