using System;
using System.Runtime.InteropServices;

namespace MELVANIA
{
    /// <summary>
    /// Defines a point (airflow and pressurte) on the fan curve
    /// </summary>
    public class FanDataPoint : IDisposable
    {
        /// <summary>
        /// One measured point on a fan's curve. Fan.AddData creates these in the order the points
        /// are supplied.
        /// </summary>
        public double AirFlowData;
        public double PressureData;

        public FanDataPoint()
        {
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

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }
        #endregion
    }
}
