using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace MELVANIA
{
    /// <summary>
    /// Defines the conditions of a control volume at a specific 
    /// iteration of the control volume's subdivided length
    /// </summary>
    public class ControlVolumeIterationData : IDisposable
    {
        /// <summary>
        /// defines the control volume of a step length
        /// </summary>
        public double Length;

        /// <summary>
        /// the control volume air temperature for the stepped length
        /// </summary>
        public double Temperature;

        /// <summary>
        /// The control volume fume concentration for the stepped length
        /// </summary>
        public double FumeConc;

        /// <summary>
        /// The control volume methane concentration for the stepped length
        /// </summary>
        public double CH4Conc;

        /// <summary>
        /// The mass of air in the control volume for the stepped length
        /// </summary>
        public double AirMass;

        /// <summary>
        /// These explicit zeros equal the field defaults. A new instance starts with no length,
        /// mass or concentration.
        /// </summary>
        public ControlVolumeIterationData()
        {
            Length = 0.0;
            Temperature = 0.0;
            FumeConc = 0.0;
            CH4Conc = 0.0;
            AirMass = 0.0;
        }

        #region IDisposable Members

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

    /// <summary>
    /// This class defines the conditions of a control volume at the last iteration of 
    /// the control volume's subdivided length
    /// </summary>
    public class ControlVolumeData : IDisposable
    {
        public double[] AirTempRearSegment;

        public double[] AirTempRearSegmentBkp;

        public ControlVolumeIterationData[] Iteration;

        public ControlVolumeIterationData[] IterationBkp;

        public double AirTempFirstSegment;

        public double AirTempFirstSegmentBkp;

        public double AirMassFirstSegment;


        /// <summary>
        /// Each array has exactly 10 slots, indices 0 to 9. The two Iteration arrays hold null
        /// references until each slot is filled.
        /// </summary>
        public ControlVolumeData()
        {
            Iteration = new ControlVolumeIterationData[10];
            IterationBkp = new ControlVolumeIterationData[10];
            // The working and backup arrays are separate objects, so writing to one leaves the
            // other unchanged.
            AirTempRearSegment = new double[10];
            AirTempRearSegmentBkp = new double[10];
            AirTempFirstSegment = 0;
            AirTempFirstSegmentBkp = 0;
            AirMassFirstSegment = 0;
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        

        /// <summary>
        /// After disposal all four arrays are null, so any later indexing throws
        /// NullReferenceException. The scalar fields keep their values.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
          if (disposing)
          {
            //*** dispose of any managed resources.
            Iteration = null;
            IterationBkp = null;
            AirTempRearSegment = null;
            AirTempRearSegmentBkp = null;
          }
        }

        #endregion
    }
}
