/*
 * Values run 0 to 2, so an unset field reads None.
 */
namespace AppFrameWork
{
    public enum ResponseType
    {
        None,
        Normal_Response,
        Data_Response,
    }
}
