/*
 * Values run 0 to 3 in order, so an unset value reads Success.
 */
namespace AppFrameWork
{
    public enum ToastNotificationType
    {
        Success,
        Error,
        Warning,
        Information
    }
}
