using System;
using System.Security.Permissions;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace MELVANIA.Events.AirwayEvents
{
    /// <summary>
    /// An event used to depict the characteristics of a fire in the coal mine.
    /// Can be used to approximate a sudden oxidation, also.
    /// </summary>
    [Serializable]
    public class FireSourceEvent : SimulationAirwayEvent
    {
        /// <summary>
        /// The rate of flow of fume as it's created.
        /// </summary>
        public double ContamFlowRate;

        /// <summary>
        /// The fume concentration before dilution at the point of ignition.
        /// </summary>
        public double ContamConcentration;

        /// <summary>
        /// The heat input by the fire.
        /// </summary>
        public double HeatInput;

        /// <summary>
        /// The oxygen concentration leaving the fire.
        /// </summary>
        public double O2ConcLeavingFire;

        /// <summary>
        /// The amount of fume produced per cubic foot of oxygen consumed.
        /// </summary>
        public double ContamPerCuFtO2;

        /// <summary>
        /// The heat input into the fire per cubic foot of Oxygen consumed.
        /// </summary>
        public double HeatPerCuFtO2;

        /// <summary>
        /// The standard air flow used in the fire calculations.
        /// </summary>
        public double StandardAirFlow;

        /// <summary>
        /// The entire simulated time which the conditions of the airway 
        /// changing to Fire Source event will be met.
        /// </summary>
        public double TransitionTime;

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
            // With disposing true, local cleanup runs and the base is disposed in a finally block,
            // so it happens even on an exception. With false, only the base is called, and none of
            // the fire fields are touched.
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
