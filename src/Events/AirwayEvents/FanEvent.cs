using System;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace MELVANIA.Events.AirwayEvents
{
    /// <summary>
    /// Contains information about a fan on an airway.
    /// </summary>
    [Serializable]
    public class FanEvent : SimulationAirwayEvent
    {
        /// <summary>
        /// Number of fan data points on the airway.
        /// </summary>
        public Int32 Count;

        /// <summary>
        /// The data on the curve describing the 
        /// pressure drop across the fan.
        /// </summary>
        public List<FanDataPoint> Data;

        /// <summary>
        /// Empties the fan curve points, then disposes the list if it implements IDisposable. A
        /// null list is skipped.
        /// </summary>
        private void FreeResources()
        {
            List<FanDataPoint> fanData = Data;

            if (fanData != null)
            {
                fanData.Clear();
            }

            IDisposable disposable = Data as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }

        /// <summary>
        /// Adds data to a fan on production based on the pressure drop, and the air flow though it.
        /// </summary>
        /// <param name="airFlowData">The air flow through the fan.</param>
        /// <param name="pressureData">The pressure drop across the fan.</param>
        public void AddData(double airFlowData, double pressureData)
        {
            // Points are appended in call order. The list must already exist, because it is not
            // created here. The Count field is not updated by this method.
            FanDataPoint fanData = new FanDataPoint();
            fanData.AirFlowData = airFlowData;
            fanData.PressureData = pressureData;
            Data.Add(fanData);
        }

        /// <summary>
        /// Cleans up resources used by the object.
        /// </summary>
        /// <param name="disposing">True to dispose of managed resources, false to only dispose of unmanaged ones.</param>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Clearing the fan data runs before base disposal. The finally block guarantees the
            // base still disposes if clearing throws. On the false path the list is left alone.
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
