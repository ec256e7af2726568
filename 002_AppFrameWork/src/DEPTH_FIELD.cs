namespace AppFrameWork
{
    /// <summary>
    /// List of Depth field parameter in Get_Status_Response
    /// </summary>
   public enum DEPTH_FIELD
    {
        /// <summary>
        /// None takes 0, so Zero is 1 and Three is 4.
        /// </summary>
        None,
        Zero,
        One,
        Two,
        Three
    }
}
