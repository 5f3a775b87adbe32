using System;

namespace MELVANIA.Events
{
    /// <summary>
    /// Allow simulation events to occur at a specific time or within a 
    /// time frame
    /// </summary>
    public class SimulationEvent : IDisposable
    {
        /// <summary>
        /// Contains the defined events
        /// </summary>
        public int EventType;

        /// <summary>
        /// Periodic (could also be called recuring) if the user wants the event
        /// to occur on a continual interval
        /// </summary>
        public bool Periodic;

        /// <summary>
        /// Sets the period of occurance
        /// </summary>
        public double RecurringInterval;

        /// <summary>
        /// Time V variable
        /// </summary>
        public double TS;

        /// <summary>
        /// A new event is not periodic, and its interval and time start at zero.
        /// </summary>
        public SimulationEvent()
        {
            // RecurringInterval only matters when Periodic is true.
            Periodic = false;
        }

        #region IDisposable Members

        /// <summary>
        /// This class holds no resources, so Dispose only stops finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(
          System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
        }
        #endregion

    }
}
