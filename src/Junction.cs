using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace MELVANIA
{
    /// <summary>
    /// Defines a junction from the data input data.  Also allocated a number of variables
    /// for the convenience of the algorithm at run time
    /// </summary>
    public class Junction : IDisposable
    {
        public int Number;                  // keyword number
        public double Temperature;          // keyword temp
        public double Elevation;            // keyword elev
        public double CH4InitialConc;       // keyword gas
        /// <summary>
        /// IsInAtmosphere and AtmosphereJuncType are saved with the junction and only describe what
        /// lies outside the mine at this point.
        /// </summary>
        public bool IsInAtmosphere;         // used to determine if the
                                            // junction exchanges air with the atmosphere, or not
        public int AtmosphereJuncType;      // this defines the environment exterior to the mine.  
                                            // 0 is surface, 1 is underground.
        [XmlIgnore()]
        public double NVPAdjustment;             // natural ventilation pressure adjustment for the junction

        [XmlIgnore()]
        internal double PressureHead;

        [XmlIgnore()]
        internal double AirDensity;

        [XmlIgnore()]
        internal double WetBulbTemperature;

        [XmlIgnore()]
        internal double CH4Concentration;

        [XmlIgnore()]
        internal double HeatFlowRate;

        [XmlIgnore()]
        internal double SpecificEnthalpy;

        [XmlIgnore()]
        internal double VelocityHead;

        [XmlIgnore()]
        internal double LeakageRate;

        [XmlIgnore()]
        internal double ExitTemperature;

        [XmlIgnore()]
        internal double ConcentrationLimit;

        [XmlIgnore()]
        internal int ConnectedAirwayCount;

        [XmlIgnore()]
        internal double HeatCapacity;

        [XmlIgnore()]
        internal double EnergyFlux;

        [XmlIgnore()]
        internal bool IsStatic;

        /// <summary>
        /// The inbound and outbound lists start null, after construction and after loading. The
        /// InboundCount and OutboundCount fields are separate values and are not kept equal to the
        /// list counts here.
        /// </summary>
        [XmlIgnore()]
        internal System.Collections.Generic.List<int> InboundAirways;

        [XmlIgnore()]
        internal int InboundCount;

        [XmlIgnore()]
        internal System.Collections.Generic.List<int> OutboundAirways;

        [XmlIgnore()]
        internal int OutboundCount;

        [XmlIgnore()]
        internal double Temperature0;

        /// <summary>
        /// The constructor leaves both airway lists null, so code that adds to them must create
        /// them first.
        /// </summary>
        public Junction()
        {
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        

        /// <summary>
        /// Clearing empties the list objects themselves, so any other holder of the same list sees
        /// it emptied. The null checks allow disposal of a junction whose lists were never built.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
          if (disposing)
          {
            //*** dispose of any managed resources.
            if (InboundAirways != null)
                InboundAirways.Clear();
            var disposableListAE = InboundAirways as IDisposable;
            if (disposableListAE != null)
                disposableListAE.Dispose();

            if (OutboundAirways != null)
                OutboundAirways.Clear();
            var disposableListAL = OutboundAirways as IDisposable;
            if (disposableListAL != null)
                disposableListAL.Dispose();
          }
        }
        #endregion
    }
}
