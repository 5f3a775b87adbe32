using System;
using System.Security.Permissions;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace MELVANIA.Events.SettingEvents
{
    /// <summary>
    /// An event used to change the output time interval in a simulation using QL7
    /// </summary>
    [Serializable]
    public class ChangeOutputTimeIntervalEvent : SimulationSettingEvent
    {
        /// <summary>
        /// The amount of time simulated between each output of the simulation data.
        /// </summary>
        public double TimeIntervalForReport;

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
            // With disposing true, local cleanup runs first and the finally block ensures base
            // disposal even after an exception. With false, this call forwards directly to the
            // base.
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
