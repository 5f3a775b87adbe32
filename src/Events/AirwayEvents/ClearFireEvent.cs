using System;
using System.Security.Permissions;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace MELVANIA.Events.AirwayEvents
{
    /// <summary>
    /// An event used to clear a fire source from the simulation.
    /// </summary>
    [Serializable]
    public class ClearFireEvent : SimulationAirwayEvent
    {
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
            // With disposing true, local cleanup runs before the base, and the finally block
            // guarantees the base still disposes. With false, only the base handles unmanaged
            // cleanup.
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
