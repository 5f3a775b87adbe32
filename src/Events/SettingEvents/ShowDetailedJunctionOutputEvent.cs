using System;
using System.Security.Permissions;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace MELVANIA.Events.SettingEvents
{
    /// <summary>
    /// An event used to show detailed output for a particular junction
    /// in a simulation using QL7.  Usually used to 'zoom in' on
    /// the data of a particular area and watch the simulation progress
    /// in greater detail.
    /// </summary>
    [Serializable]
    public class ShowDetailedJunctionOutputEvent : SimulationSettingEvent
    {
        /// <summary>
        /// The number of the junction being inspected.
        /// </summary>
        public int JunctionNo;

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
            // guarantees the base disposes. With false, only the base call runs and the junction
            // number is untouched.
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
