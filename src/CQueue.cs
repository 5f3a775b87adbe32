/*
 * Routes string messages by destination name into one of nineteen concurrent queues held in static
 * fields, and after each call raises OnQueueReportReceived with that name. Each queue has a paired
 * _HEADER string holding a CREATE TABLE statement. Instance builds all queues once under a lock.
 * QueueMsg calls Instance first when no instance exists, so the queues are there before any
 * enqueue.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;

namespace MELVANIA
{
    /// <summary>
    /// Subscribers receive the destination name passed to QueueMsg, not the queued message.
    /// </summary>
    public delegate void OutputQueueHandler(String message);

    public class CQueue
    {
        // Singleton instance
        private static CQueue mInstance = null;
        private static String DataReport;
        /// <summary>
        /// Raised once at the end of every QueueMsg call, after any enqueue, so a handler that
        /// reads the named queue finds the item just added.
        /// </summary>
        public event OutputQueueHandler OnQueueReportReceived;
        // These are our thread safe output queues to use with our CQueue singleton class
        

        //Each time a new queue is added IT MUST BE INSTANTIATED HERE
        public static ConcurrentQueue<String> FANCALCS;
        /// <summary>
        /// Every queue field, this one included, is null until the first Instance call; code that
        /// enqueues or dequeues directly instead of through QueueMsg must call Instance first.
        /// </summary>
        public static ConcurrentQueue<String> RECIRC;
        public static ConcurrentQueue<String> MESHHEADER;
        public static ConcurrentQueue<String> MESH;
        public static ConcurrentQueue<String> MESHES;
        public static ConcurrentQueue<String> TIMING;
        public static ConcurrentQueue<String> OMITTEDTIMES;
        public static ConcurrentQueue<String> INSIGNIFICANTTIMES;
        public static ConcurrentQueue<String> NETWORKCALCULATIONRESULTS;
        public static ConcurrentQueue<String> FANPRESSURE;
        public static ConcurrentQueue<String> CONCTEMPCALC;
        public static ConcurrentQueue<String> TEMPANDCONCENTRAAIRWAY;
        public static ConcurrentQueue<String> AIRINJUNCTIONS;
        public static ConcurrentQueue<String> AIRREVERSALS;
        public static ConcurrentQueue<String> CRITICALAIRWAYS;
        public static ConcurrentQueue<String> CRITICALJUNCTIONS;
        public static ConcurrentQueue<String> OMITTED;
        public static ConcurrentQueue<String> FUMEFRONT;
        public static ConcurrentQueue<String> HEATSOURCE;

        /// <summary>
        /// Each _HEADER string is a complete CREATE TABLE statement. All but TIMING start with an
        /// integer primary key, and all but HEATSOURCE_HEADER create a table of the same name as
        /// the queue.
        /// </summary>
        public static String FANCALCS_HEADER = "CREATE TABLE FANCALCS (Id INTEGER PRIMARY KEY,TimeAfterEvent REAL,AirwayNo INTEGER, InputFlowrate REAL, ResultPressure REAL, AirTemperature REAL, NTW INTEGER, NEXP INTEGER, AdjustedFanCurve INTEGER);";
        public static String RECIRC_HEADER = "CREATE TABLE RECIRC (Id INTEGER PRIMARY KEY,TimeAfterEvent REAL, AirwayID INTEGER, JunctionID INTEGER);";
        public static String MESHHEADER_HEADER = "CREATE TABLE MESHHEADER (MeshHeaderId INTEGER PRIMARY KEY,TimeAfterEvent REAL, Phase TEXT, Iteration INTEGER, NumberofMeshes INTEGER);";
        /// <summary>
        /// MESH rows refer to MESHES through MeshesId, and MESHES rows refer to MESHHEADER through
        /// MeshHeaderId, so the three tables nest as header, meshes, and per-mesh airway entries.
        /// </summary>
        public static String MESH_HEADER = "CREATE TABLE MESH (MeshId INTEGER PRIMARY KEY, MeshesId INTEGER, AirwayIndex INTEGER, FlowDirection INTEGER);";
        public static String MESHES_HEADER = "CREATE TABLE MESHES (MeshesId INTEGER PRIMARY KEY, MeshHeaderId INTEGER, MeshNumber INTEGER, AccumulatedNVP REAL,MeshListCount INTEGER);";
        /// <summary>
        /// This is the same statement that DatabaseSession.CreateTimingTable executes, so a change
        /// to TIMING's columns must be made in both places.
        /// </summary>
        public static String TIMING_HEADER = "CREATE TABLE TIMING (Phase TEXT,Function TEXT,Ticks INTEGER);";
        public static String OMITTEDTIMES_HEADER = "CREATE TABLE OMITTEDTIMES (Id INTEGER PRIMARY KEY,TimeAfterEvent REAL,SumOfNVPCorrection REAL,ITERATIONS INTEGER);";
        public static String INSIGNIFICANTTIMES_HEADER = "CREATE TABLE INSIGNIFICANTTIMES (Id INTEGER PRIMARY KEY,TimeAfterEvent REAL,SumOfNVPCorrection REAL,ITERATIONS INTEGER);";
        /// <summary>
        /// FROM, TO and TYPE are in double quotes so SQL reads them as column names; FROM and TO
        /// are reserved words.
        /// </summary>
        public static String NETWORKCALCULATIONRESULTS_HEADER = "CREATE TABLE NETWORKCALCULATIONRESULTS (Id INTEGER PRIMARY KEY,AIRWAY  INTEGER,\"FROM\"  INTEGER,\"TO\"  INTEGER,\"TYPE\" INTEGER,RESISTANCE  REAL,AIRFLOW  REAL,HEADLOSS  REAL);";
        public static String FANPRESSURE_HEADER = "CREATE TABLE FANPRESSURE (Id INTEGER PRIMARY KEY,TimeAfterEvent  REAL,Airway  INTEGER,StartJunction  INTEGER,EndJunction  INTEGER,AIRFLOW  REAL,FANPRESSURE  REAL);";
        public static String CONCTEMPCALC_HEADER = "CREATE TABLE CONCTEMPCALC (Id INTEGER PRIMARY KEY,AIRWAY  INTEGER,Phase TEXT,\"FROM\"  INTEGER,\"TO\"  INTEGER,ElevationDifference  REAL,RockTemperature  REAL,CH4EmissionRateAirway  REAL,ThermalConductivity  REAL,ThermalDefusivity  REAL);";
        public static String TEMPANDCONCENTRAAIRWAY_HEADER = "CREATE TABLE TEMPANDCONCENTRAAIRWAY (Id INTEGER PRIMARY KEY,TimeAfterEvent REAL, Phase TEXT, Airway  INTEGER,StartJunction  INTEGER,EndJunction  INTEGER,FlowRateDelta  REAL,FlowRate  REAL,AverageTemperature  REAL,RoadEndTemperature REAL,RoadEndContamConc  REAL,RoadEndCH4Conc  REAL,PressureLoss  REAL);";
        public static String AIRINJUNCTIONS_HEADER = "CREATE TABLE AIRINJUNCTIONS (Id INTEGER PRIMARY KEY,TimeAfterEvent REAL,JUNCTION INTEGER,Temperature REAL,ContamConcentration REAL,CH4Concentration REAL);";
        public static String AIRREVERSALS_HEADER = "CREATE TABLE AIRREVERSALS (Id INTEGER PRIMARY KEY,TimeAfterEvent  REAL,ReversedAirway  INTEGER, CurrentFrom  INTEGER,CurrentTo  INTEGER);";
        public static String CRITICALAIRWAYS_HEADER = "CREATE TABLE CRITICALAIRWAYS (Id INTEGER PRIMARY KEY,TimeAfterEvent  REAL,AirwayIndex  INTEGER,Phase TEXT, StartJunction  INTEGER,EndJunction  INTEGER,RoadEndCH4Conc  REAL,RoadEndContamConc  REAL,RoadEndTemperature  REAL,PressureLoss REAL);";
        public static String CRITICALJUNCTIONS_HEADER = "CREATE TABLE CRITICALJUNCTIONS (Id INTEGER PRIMARY KEY,TimeAfterEvent REAL,Junction INTEGER, Phase TEXT, CH4Concentration REAL, ContamConcentration REAL,Temperature REAL);";
        public static String OMITTED_HEADER = "CREATE TABLE OMITTED (Id INTEGER PRIMARY KEY,AIRWAY  INTEGER,JS  INTEGER,Temperature  REAL,FumeConc  REAL,CH4Conc  REAL);";
        public static String FUMEFRONT_HEADER = "CREATE TABLE FUMEFRONT (Id INTEGER PRIMARY KEY,TimeAfterEvent  REAL,Airway  INTEGER,ControlVolumes  REAL,StartJunction INTEGER,Temperature  REAL,FumeConc  REAL,CH4Conc  REAL);";
        /// <summary>
        /// The table created here is HEATSOURCES, the name that DatabaseSession indexes and clears,
        /// while the queue and the QueueMsg destination are HEATSOURCE.
        /// </summary>
        public static String HEATSOURCE_HEADER = "CREATE TABLE HEATSOURCES (Id INTEGER PRIMARY KEY,TimeAfterEvent  REAL,Airway  INTEGER,Phase  TEXT,FlowRate  REAL,RoadBegTemperature  REAL,RoadEndContamConc  REAL,O2BehindFire  REAL,ReducedHeatInput  REAL);";


        private CQueue() {}


        // One thread at a time makes the queues, and the instance is set only once they exist, so a
        // caller that finds it set finds them too.
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static CQueue Instance()
        {
            // A later call finds mInstance set and returns it, so the queues and DataReport are
            // never rebuilt and items already queued are kept.
            if (mInstance == null)
            {
                DataReport = "";
                // Every queue declared above must be created in this block; a field left out stays
                // null, and QueueMsg would throw when routing to it.
                FANCALCS = new ConcurrentQueue<String>();
                RECIRC = new ConcurrentQueue<String>();
                MESHHEADER = new ConcurrentQueue<String>();
                MESH = new ConcurrentQueue<String>();
                MESHES = new ConcurrentQueue<String>();
                TIMING = new ConcurrentQueue<String>();
                OMITTEDTIMES = new ConcurrentQueue<String>();
                INSIGNIFICANTTIMES = new ConcurrentQueue<String>();
                NETWORKCALCULATIONRESULTS = new ConcurrentQueue<String>();
                FANPRESSURE = new ConcurrentQueue<String>();
                CONCTEMPCALC = new ConcurrentQueue<String>();
                TEMPANDCONCENTRAAIRWAY = new ConcurrentQueue<String>();
                AIRINJUNCTIONS = new ConcurrentQueue<String>();
                AIRREVERSALS = new ConcurrentQueue<String>();
                CRITICALAIRWAYS = new ConcurrentQueue<String>();
                CRITICALJUNCTIONS = new ConcurrentQueue<String>();
                OMITTED = new ConcurrentQueue<String>();
                FUMEFRONT = new ConcurrentQueue<String>();
                HEATSOURCE = new ConcurrentQueue<String>();
                mInstance = new CQueue();
            }
            return mInstance;
        }

        /// <summary>
        /// Adds message to the queue whose name equals destination, then raises
        /// OnQueueReportReceived with destination. Each test compares the whole string, so "MESH"
        /// reaches only MESH and not MESHHEADER or MESHES. A name that matches no queue enqueues
        /// nothing but still raises the event. A null destination throws at the first CompareTo,
        /// before anything is queued.
        /// </summary>
        public static void QueueMsg(String destination, String message)
        {
            // This unlocked check only skips the synchronized call once setup is done; a caller
            // that sees null still goes through the lock, where Instance checks again.
            if (mInstance == null)
            {
                CQueue.Instance();
            }

            // String.CompareTo uses the current culture and is case-sensitive, so "fancalcs"
            // matches nothing. A new queue needs a branch here as well as a field and a line in
            // Instance.
            if (destination.CompareTo("FANCALCS") == 0)
            {
                FANCALCS.Enqueue(message);
            }

            // The branches are separate ifs, not else-if, so every name is tested on each call; at
            // most one can match because all the names differ.
            if (destination.CompareTo("RECIRC") == 0)
            {
                RECIRC.Enqueue(message);
            }

            if (destination.CompareTo("MESH") == 0)
            {
                MESH.Enqueue(message);
            }

            if (destination.CompareTo("TIMING") == 0)
            {
                TIMING.Enqueue(message);
            }

            if (destination.CompareTo("OMITTEDTIMES") == 0)
            {
                OMITTEDTIMES.Enqueue(message);
            }

            if (destination.CompareTo("INSIGNIFICANTTIMES") == 0)
            {
                INSIGNIFICANTTIMES.Enqueue(message);
            }

            if (destination.CompareTo("NETWORKCALCULATIONRESULTS") == 0)
            {
                NETWORKCALCULATIONRESULTS.Enqueue(message);
            }

            if (destination.CompareTo("FANPRESSURE") == 0)
            {
                FANPRESSURE.Enqueue(message);
            }

            if (destination.CompareTo("CONCTEMPCALC") == 0)
            {
                CONCTEMPCALC.Enqueue(message);
            }

            if (destination.CompareTo("TEMPANDCONCENTRAAIRWAY") == 0)
            {
                TEMPANDCONCENTRAAIRWAY.Enqueue(message);
            }

            if (destination.CompareTo("AIRINJUNCTIONS") == 0)
            {
                AIRINJUNCTIONS.Enqueue(message);
            }

            if (destination.CompareTo("AIRREVERSALS") == 0)
            {
                AIRREVERSALS.Enqueue(message);
            }

            if (destination.CompareTo("CRITICALAIRWAYS") == 0)
            {
                CRITICALAIRWAYS.Enqueue(message);
            }

            if (destination.CompareTo("CRITICALJUNCTIONS") == 0)
            {
                CRITICALJUNCTIONS.Enqueue(message);
            }

            if (destination.CompareTo("OMITTED") == 0)
            {
                OMITTED.Enqueue(message);
            }

            if (destination.CompareTo("FUMEFRONT") == 0)
            {
                FUMEFRONT.Enqueue(message);
            }

            if (destination.CompareTo("HEATSOURCE") == 0)
            {
                HEATSOURCE.Enqueue(message);
            }

            if (destination.CompareTo("MESHHEADER") == 0)
            {
                MESHHEADER.Enqueue(message);
            }

            if (destination.CompareTo("MESHES") == 0)
            {
                MESHES.Enqueue(message);
            }

            // The event carries only the name; the message itself stays in the queue for whoever
            // reads it.
            OutputQueueHandler handler = CQueue.Instance().OnQueueReportReceived;
            if (handler != null)
            {
                handler(destination);
            }

            
        }
    }
}
