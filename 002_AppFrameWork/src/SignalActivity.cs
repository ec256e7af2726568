/*
 * Values follow declaration order, so the default zero is ZOOM_IN, not NONE.
 */
namespace AppFrameWork
{
    public enum SignalActivity
    {
        ZOOM_IN,
        ZOOM_OUT,
        PAN,
        FIT,
        UNDO,
        MOVE,
        SCREEN_SHOT,
        UpdateMarkerH,
        UpdateMarkerV,
        NONE
    }
}
