/*
 * Keeps two static registries keyed by ControllerID. AddedController holds the details of
 * controllers registered through the two-argument Add, and SelectedPorts holds the ones picked for
 * use. The one-argument Add copies details from AddedController into SelectedPorts, so a
 * controller should be registered before it is selected. Otherwise it is selected with null
 * details. Warning blocks operations until at least one port is selected, and Remove affects only
 * the selection.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using VseriesControllerLibrary_V1;

namespace VseriesCalLibrary
{
    public static class Port
    {
        /// <summary>
        /// Connected COM ports with details
        /// </summary>
        public static Dictionary<ControllerID, ControllerDetails> AddedController { get; private set; } = new Dictionary<ControllerID, ControllerDetails>();

        /// <summary>
        /// This list object hold the selected ports
        /// </summary>
        public static Dictionary<ControllerID, ControllerDetails> SelectedPorts { get; private set; } = new Dictionary<ControllerID, ControllerDetails>();

        /// <summary>
        /// Selecting a port that is already selected removes it and adds it again. The re-add takes
        /// the first branch, so recursion goes one level deep and refreshes the details from
        /// AddedController.
        /// </summary>
        public static void Add(ControllerID port)
        {
            try
            {
                ControllerDetails _portDetails;
                // The returned bool is ignored. On a miss _portDetails is null, and that null is
                // what gets stored.
                GetPortDetails(port, out _portDetails);

                if (!SelectedPorts.ContainsKey(port))
                {
                    SelectedPorts.Add(port, _portDetails);
                }
                else
                {
                    if (SelectedPorts.Remove(port)) { Add(port); }
                }
            }
            catch (Exception ex)
            {
                HelperModule.Debug("Port Add", ex);
            }
        }
        /// <summary>
        /// Registering an existing key replaces its details by removing the entry and re-adding it,
        /// one level of recursion.
        /// </summary>
        public static void Add(ControllerID port, ControllerDetails portDetails)
        {
            try
            {
                if (!AddedController.ContainsKey(port))
                {
                    AddedController.Add(port, portDetails);
                }
                else
                {
                    if (AddedController.Remove(port))
                    {
                        Add(port, portDetails);
                    }
                }
            }
            catch (Exception ex)
            {
                HelperModule.Debug("Port Add", ex);
            }
        }
        /// <summary>
        /// Only the selection is removed. The controller stays registered in AddedController and
        /// can be selected again.
        /// </summary>
        public static void Remove(ControllerID port)
        {
            try
            {
                if (SelectedPorts.ContainsKey(port))
                {
                    SelectedPorts.Remove(port);
                }
            }
            catch (Exception ex)
            {
                HelperModule.Debug("Port Remove", ex);
            }
        }
        /// <summary>
        /// Shows a modal warning and returns false when nothing is selected, so callers can stop
        /// before acting.
        /// </summary>
        public static bool Warning()
        {
            if (SelectedPorts.Count == 0)
            {
                MessageBox.Show("Please select any port!!!", "WARNING", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            return true;
        }

        public static bool GetPortDetails(ControllerID port,out ControllerDetails value)
        {
            return AddedController.TryGetValue(port, out value);
        }

    }

    public class ControllerDetails
    {
        public PortID PortID { get; set; }
        public bool IsConnected { get; set; }
        public string IpAddress { get; set; }

        public bool IsExecuting { get; set; }

        /// <summary>
        /// A new instance starts disconnected, not executing, with an empty address and the default
        /// PortID.
        /// </summary>
        public ControllerDetails()
        {
            PortID = default(PortID);
            IsConnected = false; IpAddress = ""; IsExecuting = false;
        }
    }
}
