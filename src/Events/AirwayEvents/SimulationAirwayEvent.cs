using System;
using System.Security.Permissions;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace MELVANIA.Events.AirwayEvents
{
    /// <summary>
    /// Base class for all simulation events occuring on a particular airway
    /// </summary>
    [Serializable]
    public class SimulationAirwayEvent : SimulationEvent
    {
        /// <summary>
        /// The number of the airway belonging to this event.
        /// </summary>
        public Int32 AirwayNo;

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
            // With disposing true, this class's resources are released first and the base is still
            // disposed if that throws. The finalizer path only passes false down to the base.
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
