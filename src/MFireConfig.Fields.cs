/*
 * Holds everything a run reads from the XML configuration and the state it keeps while it runs, as
 * one partial class. XmlSerializer fills only the public fields, taking each from the child
 * element of the same name under the MFireConfig root. That is how the settings, the network lists
 * and the event lists come from the file. The internal and static fields are never read from or
 * written to the file; they are set in memory. The two helpers look up an airway by its number and
 * pad text for printed columns.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using MELVANIA.Events.AirwayEvents;
using MELVANIA.Events.SettingEvents;

namespace MELVANIA
{
    /// <summary>
    /// The configuration that the input file holds, and the run state of the engine.
    /// </summary>
    [XmlRoot("MFireConfig")]
    public partial class MFireConfig : IDisposable
    {
        /// <summary>
        /// The tests set InputUnits to Metric and get imperial results; for example, a flow of 10
        /// m3/s is printed as 21188.8 ft3/min.
        /// </summary>
        public EngineeringUnits InputUnits;
        public EngineeringUnits OutputUnits;

        /// <summary>
        /// In the tests, a reference temperature out of range is replaced by 75 F, and a missing
        /// reference density is computed from it.
        /// </summary>
        public double ReferenceTemperature;
        public double ReferenceDensity;
        public int StartJunction;
        public double StartJunctionTemperature;

        public double PressureDropWarningLimit;
        public double FumeWarningLimit;
        public double CH4WarningLimit;
        public double TemperatureLimit;

        public double FumeCriteria;
        public double CH4Criteria;
        public double TemperatureCriteria;

        public double TimeEquillibrium;
        public double TimeIncrement;
        public double TimeSpan;
        public double TimeIntervalForReport;
        public double TimeIntervalForVerboseReport;

        /// <summary>
        /// In the tests, a MaxDynamicIterations of 200 draws a warning that it must be 5 to 80, and
        /// the run still ends with exit code 0.
        /// </summary>
        public int MaxTemperatureIterations;
        public int MaxDynamicIterations;
        public int OutputDetail;
        public int OmitJunctions;
        public int NetworkOnly;
        public int TransientState;

        public int AvgValueDataPresent;
        public double AverageLength;
        public double AveragePerimiter;
        public double AverageCrossSection;
        public double AverageDiffusivity;
        public double AverageConductivity;
        public double AverageFrictionFactor;

        /// <summary>
        /// Each list starts empty, so a file without that element leaves an empty list rather than
        /// null. XmlSerializer adds one item for each child element, in file order.
        /// </summary>
        public List<Airway> Airways = new List<Airway>();
        public List<Junction> Junctions = new List<Junction>();
        public List<Fan> Fans = new List<Fan>();
        public List<Fire> Fires = new List<Fire>();

        /// <summary>
        /// Each event kind has its own list, and each element carries an EventType number and its
        /// time TS. Elements given in any order across lists are still applied at their own times,
        /// as the event tests show.
        /// </summary>
        public List<AirwayNormalEvent> AirwayNormalEvents = new List<AirwayNormalEvent>();
        public List<FanEvent> FanEvents = new List<FanEvent>();
        public List<FireSourceEvent> FireSourceEvents = new List<FireSourceEvent>();
        public List<ClearFireEvent> ClearFireEvents = new List<ClearFireEvent>();
        public List<ChangeTimeIncrementEvent> ChangeTimeIncrementEvents = new List<ChangeTimeIncrementEvent>();
        public List<ChangeOutputTimeIntervalEvent> ChangeOutputTimeIntervalEvents = new List<ChangeOutputTimeIntervalEvent>();
        public List<ShowDetailedJunctionOutputEvent> ShowDetailedJunctionOutputEvents = new List<ShowDetailedJunctionOutputEvent>();
        public List<ChangeParameterEvent> ChangeParameterEvents = new List<ChangeParameterEvent>();

        // The counts equal the list sizes after loading; ApplyEvent changes them.
        internal int NumOfAirways;
        internal int NumOfJunctions;
        internal int NumOfFans;
        internal int NumOfFires;

        /// <summary>
        /// This field is internal, so XmlSerializer skips it, and it skips every internal field
        /// below as well.
        /// </summary>
        internal List<Mesh> Meshes = new List<Mesh>();

        // The run state.
        internal bool ValidationSuccessful;
        internal bool isInitializing;
        internal bool continuousMode;
        internal int initStage;
        internal MFirePhase phase;
        internal double TimeAfterEvent;
        internal int eventIndex;
        internal int iterationIndex;
        internal int verbosityLevel;
        internal int initialDirection;
        internal int firstJunctionIndex;
        internal double simulatedTime;
        internal int junctionSweepCount;
        internal double savedTimeIncrement;
        internal int fanSetChanged;
        internal int meshCount;
        internal double totalNvp;
        internal int[] airwayOrder;
        internal int[] junctionNumbers;
        internal int[] junctionOfEntry;
        internal MeshEntry[] meshEntries;

        /// <summary>
        /// These static fields are shared by every MFireConfig instance in the process rather than
        /// held per configuration.
        /// </summary>
        internal static int ny;
        internal static int nx;
        internal static int nv;
        internal static int nu;
        internal static int maxAirflowIterations;
        internal static int nt;
        internal static int nw;
        internal static bool nz;
        internal static SimulationState oa;
        internal static bool ob;

        /// <summary>
        /// The index in Airways of the airway with the given number, or -1.
        /// </summary>
        internal int FindAirwayIndex(int number)
        {
            // FindIndex returns the first airway with that number, so with duplicate numbers the
            // later airways are never found; an unknown number gives -1.
            return Airways.FindIndex(airway => airway.Number == number);
        }

        /// <summary>
        /// Right-aligns a number's text in a field of the given width.
        /// </summary>
        internal string AlignRight(string text, int width)
        {
            // PadLeft adds spaces on the left only: AlignRight("12", 5) gives "   12", and text
            // longer than the width comes back whole rather than cut.
            return text.PadLeft(width);
        }
    }
}
