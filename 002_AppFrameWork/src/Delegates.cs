namespace AppFrameWork
{
    /// <summary>
    /// Delegate to force stop events
    /// </summary>
    public delegate void DelegateForceStopEvents(bool IsInvokeRer);

    /// <summary>
    /// Delegate to update the form from an image
    /// </summary>
    public delegate void DelegateUpdateFrmFromImage(int iMsgIndex);
}
