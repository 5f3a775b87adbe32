/*
 * Holds one airway branch of the network. Its public fields carry the input values that
 * XmlSerializer reads and writes. The [XmlIgnore] internal fields are working storage reachable
 * only inside the assembly. The class has no logic of its own, so the code that fills and reads
 * the working fields decides what they mean and in what order they are set. Dispose follows the
 * standard pattern but releases nothing, because the protected overload is empty.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace MELVANIA
{
    /// <summary>
    /// Defines an airway branch and allocates a number of temporary variables for the
    /// convenience of the algorithm
    /// </summary>
    public class Airway : IDisposable
    {
        public int Number;
        /// <summary>
        /// Start and end junction numbers. Nothing in this class checks them against any
        /// Junction.Number or requires them to differ.
        /// </summary>
        public int StartJunction;
        public int EndJunction;
        public int Type;
        public double Resistance;
        public double FlowRate;
        public double FrictionFactor;
        public double Length;
        public double CrossSectionalArea;
        public double Perimeter;
        public double ThermalDefusivity;
        public double ThermalConductivity;
        public double CH4EmissionRateAirway;
        public double CH4EmissionRateSurfArea;
        public double RockTemperature;

        /// <summary>
        /// XmlIgnore keeps this and the following working values out of the serialized data.
        /// XmlSerializer handles only public members, so these internal fields would be skipped
        /// either way.
        /// </summary>
        [XmlIgnore()]
        internal double ReferenceTemperature;

        [XmlIgnore()]
        internal double StandardResistance;

        [XmlIgnore()]
        internal double HeatFlux;

        [XmlIgnore()]
        internal double MoistureContent;

        [XmlIgnore()]
        internal double WallHeatTransferCoefficient;

        [XmlIgnore()]
        internal int SegmentCount;

        [XmlIgnore()]
        internal int IterationCount;

        [XmlIgnore()]
        internal double ExchangeCoefficient;

        [XmlIgnore()]
        internal double DensityAir;

        [XmlIgnore()]
        internal double ViscosityAir;

        [XmlIgnore()]
        internal double SpecificHeatAir;

        [XmlIgnore()]
        internal double GasDiffusivity;

        [XmlIgnore()]
        internal double LaminarFlowLimit;

        [XmlIgnore()]
        internal double ConcentrationGradient;

        [XmlIgnore()]
        internal double PressureDifference;

        [XmlIgnore()]
        internal double GravityHead;

        [XmlIgnore()]
        internal double ThermalLoad;

        [XmlIgnore()]
        internal double HeatStorage;

        [XmlIgnore()]
        internal double InitialFlowRate;

        [XmlIgnore()]
        internal double InitialPressure;

        [XmlIgnore()]
        internal double MassFlowRate;

        [XmlIgnore()]
        internal double EnergyBalance;

        [XmlIgnore()]
        internal double AverageVelocity;

        [XmlIgnore()]
        internal double ReynoldsNumber;

        [XmlIgnore()]
        internal double NusseltNumber;

        [XmlIgnore()]
        internal double CH4Flux;

        [XmlIgnore()]
        internal double CoolingRate;

        [XmlIgnore()]
        internal int RearSegmentCount;

        [XmlIgnore()]
        internal double SurfaceEmission;

        [XmlIgnore()]
        internal double WetPerimeter;

        [XmlIgnore()]
        internal int ActiveSegmentIndex;

        [XmlIgnore()]
        internal int TimeStep;

        [XmlIgnore()]
        internal int ResolutionIndex;

        [XmlIgnore()]
        internal int PassCount;

        [XmlIgnore()]
        internal int ConvergenceIterations;

        [XmlIgnore()]
        internal bool IsConverged;

        /// <summary>
        /// These arrays stay null after construction, since the constructor is empty. Any code that
        /// indexes them must allocate them first.
        /// </summary>
        [XmlIgnore()]
        internal double[] SegmentTemperatures;

        [XmlIgnore()]
        internal double[] SegmentConcentrations;

        [XmlIgnore()]
        internal double Temperature;

        /// <summary>
        /// The fields ending in 0 sit beside current-value fields such as Temperature and
        /// Contaminant. No code in this class copies values between the two sets.
        /// </summary>
        [XmlIgnore()]
        internal double Temperature0;

        [XmlIgnore()]
        internal double AirwayFlowRate0;

        [XmlIgnore()]
        internal double Contaminant;

        [XmlIgnore()]
        internal double Contaminant0;

        [XmlIgnore()]
        internal double ResistanceFlow;

        [XmlIgnore()]
        internal double Nvp;

        public Airway()
        {
        }

        #region IDisposable Members

        /// <summary>
        /// Calls the virtual overload with disposing set to true, then tells the runtime not to run
        /// a finalizer for this object. Subclasses override the overload to add cleanup.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        

        /// <summary>
        /// MarshalAs U1 only sets how the bool is marshalled to unmanaged code, as one byte. The
        /// body is empty, so disposing an Airway leaves every field unchanged.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }
        #endregion
    }
}
