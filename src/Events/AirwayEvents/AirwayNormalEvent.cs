using System;
using System.Security.Permissions;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace MELVANIA.Events.AirwayEvents
{
    /// <summary>
    /// An event to change characteristics of an airway to its "normal" state.
    /// </summary>
    [Serializable]
    public class AirwayNormalEvent : SimulationAirwayEvent
    {
        /// <summary>
        /// The standard resistance of the airway if it's to be changed to its
        /// "normal" state.
        /// </summary>
        public Double StandardResistance;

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
            // With disposing true, local cleanup runs first and the finally block still reaches
            // the base. With false, only the base is told to release unmanaged state.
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
