using System;
using System.Linq;
using System.Runtime.InteropServices;

using MELVANIA;

partial class DatabaseSession : IDisposable
{
    public static unsafe DbHandle* nativeHandle;
    public static String currentKey = "";

    public static bool indexesPending;
    public static bool fanTablesPending;
    public static bool concTempPending;
    public static bool airTablesPending;
    public static bool timingReady;

    public static bool reportPending;
    public static bool rekeyRequired;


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

        if (indexesPending)
        {
            CreateIndexes();
        }

        currentKey = path;
        Module1.Open(nativeHandle, nativePath);
        Marshal.FreeHGlobal(pathPtr);
		
        s("PRAGMA key = '';");
        s("");

        s("PRAGMA rekey = 'YOUR_DATABASE_KEY';");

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
		
		s("PRAGMA key = 'YOUR_DATABASE_KEY';");
        s("");

        s("PRAGMA rekey = '';");

        Module1.Close(nativeHandle);
    }

    public static unsafe void CreateIndexes()
    {
        if (indexesPending)
        {
            CLogger.LogMsg(LogSeverityLevel.INFO, "\r\n CREATING DATABASE INDEXES. \r\n", true);

            if (q("CRITICALAIRWAYS") && !r("CRITICALAIRWAYS_Index"))
            {
                s("CREATE INDEX main.CRITICALAIRWAYS_Index ON CRITICALAIRWAYS (TimeAfterEvent, AirwayIndex, Phase);");
            }

            if (q("CRITICALJUNCTIONS") && !r("CRITICALJUNCTIONS_Index"))
            {
                s("CREATE INDEX main.CRITICALJUNCTIONS_Index ON CRITICALJUNCTIONS (TimeAfterEvent, Junction, Phase);");
            }
            if (q("HEATSOURCES") && !r("HEATSOURCES_INDEX"))
            {
                s("CREATE INDEX main.HEATSOURCES_INDEX ON HEATSOURCES (TimeAfterEvent, Airway, Phase);");
            }
            if (q("AIRWAYS") && !r("AIRNO"))
            {
                s("CREATE INDEX main.AIRNO ON AIRWAYS (NO);");
            }
            if (q("JUNCTIONSI") && !r("JNO"))
            {
                s("CREATE INDEX main.JNO ON JUNCTIONSI (JNO);");
            }
            if (q("FUMEFRONT") && !r("FUMEFRONT_INDEX"))
            {
                s("CREATE INDEX main.FUMEFRONT_INDEX ON FUMEFRONT (TimeAfterEvent,Airway);");
            }
            if (q("CONCTEMPCALC") && !r("CONCTEMPCALC_INDEX"))
            {
                s("CREATE INDEX main.CONCTEMPCALC_INDEX ON CONCTEMPCALC (AIRWAY);");
            }
            if (q("CONCTEMPCALC") && !r("CONCTEMPCALC_FROM"))
            {
                s("CREATE INDEX main.CONCTEMPCALC_FROM ON CONCTEMPCALC ('FROM');");
            }
            if (q("CONCTEMPCALC") && !r("CONCTEMPCALC_TO"))
            {
                s("CREATE INDEX main.CONCTEMPCALC_TO ON CONCTEMPCALC ('TO');");
            }
            if (q("TEMPANDCONCENTRAAIRWAY") && !r("TEMPANDCONCENTRAAIRWAY_INDEX"))
            {
                s("CREATE INDEX main.TEMPANDCONCENTRAAIRWAY_INDEX ON TEMPANDCONCENTRAAIRWAY (TimeAfterEvent,Phase,Airway);");
            }
            indexesPending = false;
            currentKey = "";

            if (rekeyRequired)
            {
                s("");
                s("PRAGMA rekey = 'YOUR_DATABASE_KEY';");
            }
            Module1.Close(nativeHandle);
        }
    }

    public static String ReplaceInfinityWithSentinel(String text) // This function handles the NaN
    {
        String result = text.Replace("NaN", "-99999");
        result = result.Replace("-Infinity", "-99999");
        return result.Replace("Infinity", "-99999");
    }

    public static String EnsureStatementTerminated(String statement) // This function closes off the string with a semicolon 
    {
        if (!statement.Trim().EndsWith(";"))
        {
            return String.Concat(statement, ";");
        }
        return statement;
    }

    public static void DropIndexes() // Prepare for high Speed Individual calculation Writing, (Drops the indexes)
    {
        if (indexesPending)
        {
            CLogger.LogMsg(LogSeverityLevel.INFO, "\r\n DROPPING DATABASE INDEXES. \r\n", true);

            if (r("CRITICALAIRWAYS_Index"))
            {
                s("DROP INDEX main.CRITICALAIRWAYS_Index;");
            }
            if (r("CRITICALJUNCTIONS_Index"))
            {
                s("DROP INDEX main.CRITICALJUNCTIONS_Index;");
            }
            if (r("HEATSOURCES_INDEX"))
            {
                s("DROP INDEX main.HEATSOURCES_INDEX;");
            }
            if (r("AIRNO"))
            {
                s("DROP INDEX main.AIRNO;");
            }
            if (r("JNO"))
            {
                s("DROP INDEX main.JNO;");
            }
            if (r("FUMEFRONT_INDEX"))
            {
                s("DROP INDEX main.FUMEFRONT_INDEX;");
            }
            if (r("CONCTEMPCALC_INDEX"))
            {
                s("DROP INDEX main.CONCTEMPCALC_INDEX;");
            }
            if (r("CONCTEMPCALC_FROM"))
            {
                s("DROP INDEX main.CONCTEMPCALC_FROM;");
            }
            if (r("CONCTEMPCALC_TO"))
            {
                s("DROP INDEX main.CONCTEMPCALC_TO;");
            }
            if (r("TEMPANDCONCENTRAAIRWAY_INDEX"))
            {
                s("DROP INDEX main.TEMPANDCONCENTRAAIRWAY_INDEX;");
            }
        }
    }

    public static void CreateTimingTable() //  Create Timing Table if it doesn't exist
    {
        String sql = null;
        Exception error = null;

        if (!q("TIMING"))
        {
            try
            {
                sql = "CREATE TABLE TIMING (Phase TEXT,Function TEXT,Ticks INTEGER);";
                s(sql);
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

    public static void ClearOutputTables() // Deletes/Clears Output Tables
    {

        e();

        CLogger.LogMsg(LogSeverityLevel.INFO, "\r\nCLEARING OUTPUT TABLES " + "\r\n", true);

        c("CRITICALAIRWAYS");
        c("CRITICALJUNCTIONS");
        c("AIRREVERSALS");
        c("AIRINJUNCTIONS");
        airTablesPending = false;
        c("CONCTEMPCALC");
        concTempPending = false;

        c("OMITTED");
        c("TEMPANDCONCENTRAAIRWAY");
        c("FUMEFRONT");
        c("HEATSOURCES");
        c("NETWORKCALCULATIONRESULTS");
        fanTablesPending = false;

        c("FANPRESSURE");
        c("OMITTEDTIMES");
        c("RECIRC");
        c("TIMING");
        c("FANCALCS");
        c("MESHHEADER");
        c("MESHES");
        c("MESH");
        c("FANCALCS");
        c("FANCARDRESIDUALS");
        c("INSIGNIFICANTTIMES");
        timingReady = false;

        d();

        
    }

    public static void ClearInputTables() // Deletes/Clears input tables
    {

        e();

        b("CONTROLCARDI");
        c("AIRWAYS");
        c("JUNCTIONS");
        b("JUNCTIONII");
        b("FANCARDI");
        b("FANCARDII");
        b("FANCARDIII");
        b("FANCARDRESIDUALS");
        b("CONTAMINATION");
        b("CONTROLCARDII");
        b("AVERAGEVALUE");
        b("TIMETABLE1");
        b("TIMETABLE2");
        b("TIMETABLE3");
        b("TIMETABLE4");
        b("TIMETABLE5");
        b("TIMETABLE6");
        b("TIMETABLE7");


        d();

        
    }

    protected virtual void Dispose4(bool disposing)
    {
    
        if (disposing)
        {
            this.i();
        }
    }

    public void Dispose()
    {
        
        this.Dispose4(true);
        GC.SuppressFinalize(this);
    }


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
