/*
 * Keeps one native database handle in static state and runs maintenance on it. It switches a
 * database file between two keys, drops and rebuilds a fixed set of indexes, creates the TIMING
 * table, and clears the output and input tables in one transaction each. Static flags record
 * pending steps, and indexesPending gates both index methods. CreateIndexes closes the handle, so
 * the key methods call it before they open the file.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

using MELVANIA;

partial class DatabaseSession : IDisposable
{
    /// <summary>
    /// Set once by the static constructor; it is null when the native allocation returned null.
    /// </summary>
    public static unsafe DbHandle* nativeHandle;
    /// <summary>
    /// Holds the path given to the last EncryptDatabase or DecryptDatabase call; CreateIndexes
    /// resets it to empty.
    /// </summary>
    public static String currentKey = "";

    /// <summary>
    /// While false, CreateIndexes and DropIndexes do nothing; the constructor clears it, and so
    /// does CreateIndexes after building.
    /// </summary>
    public static bool indexesPending;
    public static bool fanTablesPending;
    public static bool concTempPending;
    public static bool airTablesPending;
    public static bool timingReady;

    public static bool reportPending;
    /// <summary>
    /// Read only by CreateIndexes, which rekeys before closing when it is true; only the static
    /// constructor sets it, to false.
    /// </summary>
    public static bool rekeyRequired;


    /// <summary>
    /// Each new instance resets the static pending flags, discarding pending state left by an
    /// earlier session; rekeyRequired and the handle are left as they are.
    /// </summary>
    public DatabaseSession()
    {

        indexesPending = false;
        fanTablesPending = false;
        concTempPending = false;
        airTablesPending = false;
        timingReady = false;
        reportPending = false;

    }

    public static bool HasPendingIndexes()
    {
        return indexesPending;
    }

    public static unsafe void EncryptDatabase(String path)
    {

        sbyte* nativePath;
        IntPtr pathPtr = Marshal.StringToHGlobalAnsi(path);
        nativePath = (sbyte*)pathPtr.ToPointer();

        // CreateIndexes ends by closing the handle, so it has to run here, before the handle is
        // opened for rekeying, not after.
        if (indexesPending)
        {
            CreateIndexes();
        }

        currentKey = path;
        Module1.Open(nativeHandle, nativePath);
        // The unmanaged path is freed only after Open has taken it, because the pointer has to
        // stay valid during that call.
        Marshal.FreeHGlobal(pathPtr);
		
        Execute("PRAGMA key = '';");
        Execute("");

        Execute("PRAGMA rekey = 'YOUR_DATABASE_KEY';");

        Module1.Close(nativeHandle);
    }

    public static unsafe void DecryptDatabase(String path)
    {

		sbyte* nativePath;
        IntPtr pathPtr = Marshal.StringToHGlobalAnsi(path);
        nativePath = (sbyte*)pathPtr.ToPointer();

		if (indexesPending)
        {
            CreateIndexes();
        }

        currentKey = path;
        Module1.Open(nativeHandle, nativePath);
        Marshal.FreeHGlobal(pathPtr);
		
		Execute("PRAGMA key = 'YOUR_DATABASE_KEY';");
        Execute("");

        Execute("PRAGMA rekey = '';");

        Module1.Close(nativeHandle);
    }

    /// <summary>
    /// Builds each of ten indexes only when its table exists and the index does not, so a call
    /// after a partial build adds just the missing ones. Afterwards it clears indexesPending,
    /// empties currentKey, rekeys when rekeyRequired is set, and closes the handle. Once the flag
    /// is cleared, a second call does nothing.
    /// </summary>
    public static unsafe void CreateIndexes()
    {
        if (indexesPending)
        {
            CLogger.LogMsg(LogSeverityLevel.INFO, "\r\n CREATING DATABASE INDEXES. \r\n", true);

            if (TableExists("CRITICALAIRWAYS") && !IndexExists("CRITICALAIRWAYS_Index"))
            {
                Execute("CREATE INDEX main.CRITICALAIRWAYS_Index ON CRITICALAIRWAYS (TimeAfterEvent, AirwayIndex, Phase);");
            }

            if (TableExists("CRITICALJUNCTIONS") && !IndexExists("CRITICALJUNCTIONS_Index"))
            {
                Execute("CREATE INDEX main.CRITICALJUNCTIONS_Index ON CRITICALJUNCTIONS (TimeAfterEvent, Junction, Phase);");
            }
            if (TableExists("HEATSOURCES") && !IndexExists("HEATSOURCES_INDEX"))
            {
                Execute("CREATE INDEX main.HEATSOURCES_INDEX ON HEATSOURCES (TimeAfterEvent, Airway, Phase);");
            }
            if (TableExists("AIRWAYS") && !IndexExists("AIRNO"))
            {
                Execute("CREATE INDEX main.AIRNO ON AIRWAYS (NO);");
            }
            if (TableExists("JUNCTIONSI") && !IndexExists("JNO"))
            {
                Execute("CREATE INDEX main.JNO ON JUNCTIONSI (JNO);");
            }
            if (TableExists("FUMEFRONT") && !IndexExists("FUMEFRONT_INDEX"))
            {
                Execute("CREATE INDEX main.FUMEFRONT_INDEX ON FUMEFRONT (TimeAfterEvent,Airway);");
            }
            if (TableExists("CONCTEMPCALC") && !IndexExists("CONCTEMPCALC_INDEX"))
            {
                Execute("CREATE INDEX main.CONCTEMPCALC_INDEX ON CONCTEMPCALC (AIRWAY);");
            }
            if (TableExists("CONCTEMPCALC") && !IndexExists("CONCTEMPCALC_FROM"))
            {
                Execute("CREATE INDEX main.CONCTEMPCALC_FROM ON CONCTEMPCALC ('FROM');");
            }
            if (TableExists("CONCTEMPCALC") && !IndexExists("CONCTEMPCALC_TO"))
            {
                Execute("CREATE INDEX main.CONCTEMPCALC_TO ON CONCTEMPCALC ('TO');");
            }
            if (TableExists("TEMPANDCONCENTRAAIRWAY") && !IndexExists("TEMPANDCONCENTRAAIRWAY_INDEX"))
            {
                Execute("CREATE INDEX main.TEMPANDCONCENTRAAIRWAY_INDEX ON TEMPANDCONCENTRAAIRWAY (TimeAfterEvent,Phase,Airway);");
            }
            indexesPending = false;
            currentKey = "";

            if (rekeyRequired)
            {
                Execute("");
                Execute("PRAGMA rekey = 'YOUR_DATABASE_KEY';");
            }
            Module1.Close(nativeHandle);
        }
    }

    /// <summary>
    /// Every NaN, -Infinity and Infinity in the text becomes -99999. The minus form must be
    /// replaced first: in the reverse order "-Infinity" would become "-" followed by "-99999",
    /// giving "--99999".
    /// </summary>
    public static String ReplaceInfinityWithSentinel(String text) // This function handles the NaN
    {
        String result = text.Replace("NaN", "-99999");
        result = result.Replace("-Infinity", "-99999");
        return result.Replace("Infinity", "-99999");
    }

    /// <summary>
    /// The test trims, but the semicolon goes onto the untrimmed text, so "SELECT 1 " becomes
    /// "SELECT 1 ;" and an empty string becomes ";".
    /// </summary>
    public static String EnsureStatementTerminated(String statement) // This function closes off the string with a semicolon 
    {
        if (!statement.Trim().EndsWith(";"))
        {
            return String.Concat(statement, ";");
        }
        return statement;
    }

    /// <summary>
    /// Drops the same ten index names that CreateIndexes builds, each only if present and only
    /// while indexesPending is set. It leaves the flag set, so a later CreateIndexes call rebuilds
    /// them.
    /// </summary>
    public static void DropIndexes() // Prepare for high Speed Individual calculation Writing, (Drops the indexes)
    {
        if (indexesPending)
        {
            CLogger.LogMsg(LogSeverityLevel.INFO, "\r\n DROPPING DATABASE INDEXES. \r\n", true);

            if (IndexExists("CRITICALAIRWAYS_Index"))
            {
                Execute("DROP INDEX main.CRITICALAIRWAYS_Index;");
            }
            if (IndexExists("CRITICALJUNCTIONS_Index"))
            {
                Execute("DROP INDEX main.CRITICALJUNCTIONS_Index;");
            }
            if (IndexExists("HEATSOURCES_INDEX"))
            {
                Execute("DROP INDEX main.HEATSOURCES_INDEX;");
            }
            if (IndexExists("AIRNO"))
            {
                Execute("DROP INDEX main.AIRNO;");
            }
            if (IndexExists("JNO"))
            {
                Execute("DROP INDEX main.JNO;");
            }
            if (IndexExists("FUMEFRONT_INDEX"))
            {
                Execute("DROP INDEX main.FUMEFRONT_INDEX;");
            }
            if (IndexExists("CONCTEMPCALC_INDEX"))
            {
                Execute("DROP INDEX main.CONCTEMPCALC_INDEX;");
            }
            if (IndexExists("CONCTEMPCALC_FROM"))
            {
                Execute("DROP INDEX main.CONCTEMPCALC_FROM;");
            }
            if (IndexExists("CONCTEMPCALC_TO"))
            {
                Execute("DROP INDEX main.CONCTEMPCALC_TO;");
            }
            if (IndexExists("TEMPANDCONCENTRAAIRWAY_INDEX"))
            {
                Execute("DROP INDEX main.TEMPANDCONCENTRAAIRWAY_INDEX;");
            }
        }
    }

    /// <summary>
    /// Sets timingReady whether it creates the table or finds it already there. On failure it logs
    /// the statement at ERROR_MF, also to output, and throws the exception again, leaving
    /// timingReady as it was.
    /// </summary>
    public static void CreateTimingTable() //  Create Timing Table if it doesn't exist
    {
        String sql = null;
        Exception error = null;

        if (!TableExists("TIMING"))
        {
            try
            {
                sql = "CREATE TABLE TIMING (Phase TEXT,Function TEXT,Ticks INTEGER);";
                Execute(sql);
                timingReady = true;
            }
            catch (Exception ex)
            {
                error = ex;
                CLogger.LogMsg(LogSeverityLevel.ERROR_MF, ("\r\n PROBLEM CREATING TIMING. \r\n" + sql + "\r\n"), true);
                throw error;
            }
        }
        else
        {
            timingReady = true;
        }
    }

    /// <summary>
    /// Empties the output tables inside one transaction and clears the matching pending flags along
    /// the way; it clears timingReady too, so CreateTimingTable must run again before timing counts
    /// as ready.
    /// </summary>
    public static void ClearOutputTables() // Deletes/Clears Output Tables
    {

        BeginTransaction();

        CLogger.LogMsg(LogSeverityLevel.INFO, "\r\nCLEARING OUTPUT TABLES " + "\r\n", true);

        ClearTable("CRITICALAIRWAYS");
        ClearTable("CRITICALJUNCTIONS");
        ClearTable("AIRREVERSALS");
        ClearTable("AIRINJUNCTIONS");
        airTablesPending = false;
        ClearTable("CONCTEMPCALC");
        concTempPending = false;

        ClearTable("OMITTED");
        ClearTable("TEMPANDCONCENTRAAIRWAY");
        ClearTable("FUMEFRONT");
        ClearTable("HEATSOURCES");
        ClearTable("NETWORKCALCULATIONRESULTS");
        fanTablesPending = false;

        ClearTable("FANPRESSURE");
        ClearTable("OMITTEDTIMES");
        ClearTable("RECIRC");
        ClearTable("TIMING");
        ClearTable("FANCALCS");
        ClearTable("MESHHEADER");
        ClearTable("MESHES");
        ClearTable("MESH");
        ClearTable("FANCALCS");
        ClearTable("FANCARDRESIDUALS");
        ClearTable("INSIGNIFICANTTIMES");
        timingReady = false;

        CommitTransaction();

        
    }

    public static void ClearInputTables() // Deletes/Clears input tables
    {

        BeginTransaction();

        ClearTable("CONTROLCARDI");
        ClearTable("AIRWAYS");
        ClearTable("JUNCTIONS");
        ClearTable("JUNCTIONII");
        ClearTable("FANCARDI");
        ClearTable("FANCARDII");
        ClearTable("FANCARDIII");
        ClearTable("FANCARDRESIDUALS");
        ClearTable("CONTAMINATION");
        ClearTable("CONTROLCARDII");
        ClearTable("AVERAGEVALUE");
        ClearTable("TIMETABLE1");
        ClearTable("TIMETABLE2");
        ClearTable("TIMETABLE3");
        ClearTable("TIMETABLE4");
        ClearTable("TIMETABLE5");
        ClearTable("TIMETABLE6");
        ClearTable("TIMETABLE7");


        CommitTransaction();

        
    }

    protected virtual void Dispose(bool disposing)
    {
    
        if (disposing)
        {
            this.CloseDatabase();
        }
    }

    public void Dispose()
    {
        
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }


    /// <summary>
    /// Runs once, before the class is first used. It allocates 12 bytes through Module1 and
    /// initializes the handle in them. If InitializeHandle throws, constructed stays false, the
    /// finally block frees the allocation, and the caller sees a TypeInitializationException. A
    /// null allocation leaves the handle null.
    /// </summary>
    static unsafe DatabaseSession()
    {
        DbHandle* allocated = (DbHandle*)Module1.Allocate(12u);
        bool constructed = false;
        DbHandle* handle;
        try
        {
            if (allocated != null)
            {
                handle = Module1.InitializeHandle(allocated);
            }
            else
            {
                handle = null;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                Module1.Free((void*)allocated);
            }
        }
        DatabaseSession.nativeHandle = handle;
        DatabaseSession.currentKey = "";
        DatabaseSession.rekeyRequired = false;
    }



}
