/*
 * Holds static events for progress, transfer and streamer status, each with a method that raises
 * it. Callers pass their payload as the sender argument together with EventArgs.Empty. Subscribers
 * must cast sender to whatever type the raising code used. Static events keep their subscribers
 * referenced until those subscribers unsubscribe.
 */
using System;

namespace VseriesCalLibrary.Utils
{
    public static class StatusEventHandler
    {
        #region Progress Bar
        public static event EventHandler ProgressDataChanged;

        public static void OnProgressValueChanged(Object obj)
        {
            // The delegate is copied to a local first, so an unsubscribe on another thread between
            // the null check and the call cannot cause a NullReferenceException. With no
            // subscribers the call does nothing; every raise method below follows the same
            // pattern.
            EventHandler handler = ProgressDataChanged;
            if (handler != null)
            {
                handler(obj, EventArgs.Empty);
            }
        }

        public static event EventHandler DataChanged;

        public static void OnDataChanged(Object obj)
        {
            EventHandler handler = DataChanged;
            if (handler != null)
            {
                handler(obj, EventArgs.Empty);
            }
        }
        #endregion

        #region Billitrons ReadWrite
        public static event EventHandler TransfersBytesEventHandler;

        public static void OnTransfersBytesEventHandler(Object obj)
        {
            EventHandler handler = TransfersBytesEventHandler;
            if (handler != null)
            {
                handler(obj, EventArgs.Empty);
            }
        }

        public static event EventHandler DataTransfered;

        public static void OnDataTransfered(Object obj)
        {
            EventHandler handler = DataTransfered;
            if (handler != null)
            {
                handler(obj, EventArgs.Empty);
            }
        }

        public static event EventHandler ReceivedBytesEventHandler;

        public static void OnReceivedBytesEventHandler(Object obj)
        {
            EventHandler handler = ReceivedBytesEventHandler;
            if (handler != null)
            {
                handler(obj, EventArgs.Empty);
            }
        }

        public static event EventHandler TransferdSpeedEventHandler;

        public static void OnTransferdSpeedEventHandler(Object obj)
        {
            EventHandler handler = TransferdSpeedEventHandler;
            if (handler != null)
            {
                handler(obj, EventArgs.Empty);
            }
        }
        #endregion

        #region Streamer
        public static event EventHandler StatusSpeedEventHandler;

        public static void OnStatusSpeedEventHandler(Object obj)
        {
            EventHandler handler = StatusSpeedEventHandler;
            if (handler != null)
            {
                handler(obj, EventArgs.Empty);
            }
        }
        #endregion
    }
}
