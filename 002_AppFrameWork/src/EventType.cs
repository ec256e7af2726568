using System;


namespace AppFrameWork
{
    /// <summary>
    /// Event Type is used to store whether the incoming information is about TestId, Step No or Substate Id 
    /// </summary>
    public enum EventType
    {
        Null,
        /// <summary>
        /// 1 is unused; SubState_ID is 3, Step_No 4, NONE 7.
        /// </summary>
        Test_ID = 2,
        SubState_ID,
        Step_No,
        Progress,
        User_Action,
        NONE
    }
}
