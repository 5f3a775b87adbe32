using System;
using System.Security.Permissions;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace MELVANIA.Events.SettingEvents
{
    /// <summary>
    /// An event which can be used in a simulation using QL7 to change the size of the time increment
    /// except for at the initial starting point
    /// </summary>
    [Serializable]
    public class ChangeTimeIncrementEvent : SimulationSettingEvent
    {
        /// <summary>
        /// The time increment used in a simulation.
        /// </summary>
        public double TimeIncrement;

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
            // With disposing true, local cleanup runs and the base is still disposed through the
            // finally block. With false, only the base is called, leaving managed state untouched.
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
