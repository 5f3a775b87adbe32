using System;
using System.Security.Permissions;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace MELVANIA.Events.SettingEvents
{
    /// <summary>
    /// Base class for all simulation events changing a setting
    /// </summary>
    [Serializable]
    public class SimulationSettingEvent : SimulationEvent
    {
        /// <summary>
        /// Value of the parameter to be changed.
        /// </summary>
        public Double Value;

        /// <summary>
        /// Contains simulation parameters that have been modified by a simulation event.
        /// </summary>
        public SimulationParameter Parameter;

        private void FreeResources()
        {
        }

        /// <summary>
        /// Cleans up resources used by the object.
        /// </summary>
        /// <param name="disposing">True to dispose of managed resources, false to only dispose of unmanaged ones.</param>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // With disposing true, local cleanup runs first and the finally block ensures the base
            // is disposed even if it fails. With false, this call forwards straight to the base.
            if (disposing)
            {
                try
                {
                    this.FreeResources();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
