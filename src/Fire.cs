using System;
using System.Xml.Serialization;

namespace MELVANIA
{
    /// <summary>
    /// Defines a fire configuration, as defined by the mine design
    /// </summary>
    public class Fire : IDisposable
    {
        /// <summary>
        /// The fire is tied to its airway by number only.
        /// </summary>
        public int AirwayNo;

        // These variables are for fires that add air to the system
        public double ContamFlowRate;
        public double ContamConcentration;
        public double HeatInput;

        // These variables are for fires that modify the air already in the system
        public double O2ConcLeavingFire;
        public double ContamPerCuFtO2;
        public double HeatPerCuFtO2;
        public double StandardAirFlow;

        /// <summary>
        /// TransitionTime is saved with both fire groups above.
        /// </summary>
        public double TransitionTime;


        #region these variables are used internally by the algorithm
        /// <summary>
        /// These values are not saved and are zero after loading.
        /// </summary>
        [XmlIgnore()]
        internal double HeatReleaseRate;

        [XmlIgnore()]
        internal double CombustionEfficiency;

        [XmlIgnore()]
        internal double FireDuration;
        #endregion

        #region IDisposable Members

        public Fire()
        {
        }

        /// <summary>
        /// Dispose frees nothing and only stops finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }


        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(
          System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
        }
        #endregion
    }
}
