/*
 * Tests the results database by running the program and then opening the file directly with
 * SQLite. They check that a run writes rows and indexes existing tables, that a second run
 * replaces the first, that encryption makes the file unreadable until it is decrypted, and that
 * clear-input empties input tables only. Each test uses its own new file, and Query returns every
 * cell as a long, a double, null or text.
 */
using SQLitePCL;

namespace Melvania.Tests;

public class DatabaseTests
{
    /// <summary>
    /// The static constructor runs before the first test of the class, so the SQLite provider is
    /// set up before any raw call.
    /// </summary>
    static DatabaseTests() => Batteries_V2.Init();

    private static Config Network() => new Config().Junction(1).Junction(2).Junction(3)
        .Airway(1, 1, 2, 1.0).Airway(2, 2, 3, 2.0).Airway(3, 2, 3, 4.0).Airway(4, 3, 1, 0.0, type: 1)
        .Fan(4, (20000, 4.0), (50000, 3.0), (80000, 1.0));

    /// <summary>
    /// A new GUID gives every test its own file, so no test sees another test's rows.
    /// </summary>
    private static string NewDatabase() => Path.Combine(Path.GetTempPath(), "melvania-" + Guid.NewGuid().ToString("N") + ".db");

    /// <summary>
    /// The rows that a query returns; a statement that fails throws with SQLite's message.
    /// </summary>
    private static List<object[]> Query(string path, string sql)
    {
        // Opening a path that does not exist creates an empty database, which is how the first
        // test can create a table before any run.
        raw.sqlite3_open(path, out sqlite3 db);
        try
        {
            var rows = new List<object[]>();
            // The script is split on every semicolon, so a statement may hold none inside quotes;
            // empty pieces after a trailing semicolon are dropped.
            foreach (string statement in sql.Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                // A prepare failure surfaces SQLite's own message, which is how the encrypted file
                // shows up as "not a database".
                if (raw.sqlite3_prepare_v2(db, statement, out sqlite3_stmt stmt) != raw.SQLITE_OK)
                {
                    throw new InvalidOperationException(raw.sqlite3_errmsg(db).utf8_to_string());
                }
                while (raw.sqlite3_step(stmt) == raw.SQLITE_ROW)
                {
                    // Integer, float and null columns keep their SQLite types, and any other type
                    // is read back as text.
                    rows.Add(Enumerable.Range(0, raw.sqlite3_column_count(stmt)).Select(i => raw.sqlite3_column_type(stmt, i) switch
                    {
                        raw.SQLITE_INTEGER => (object)raw.sqlite3_column_int64(stmt, i),
                        raw.SQLITE_FLOAT => raw.sqlite3_column_double(stmt, i),
                        raw.SQLITE_NULL => null,
                        _ => raw.sqlite3_column_text(stmt, i).utf8_to_string(),
                    }).ToArray());
                }
                raw.sqlite3_finalize(stmt);
            }
            return rows;
        }
        finally
        {
            raw.sqlite3_close_v2(db);
        }
    }

    [Fact]
    public void RunWritesItsRowsAndIndexesExistingTables()
    {
        string db = NewDatabase();
        // The table exists before the run, so the check at the end shows that the run adds an
        // index to a table it did not create.
        Query(db, "CREATE TABLE CRITICALAIRWAYS (Id INTEGER PRIMARY KEY, TimeAfterEvent REAL, AirwayIndex INTEGER, Phase TEXT)");
        Result result = Network().Run(db);
        Assert.Equal(0, result.ExitCode);

        // FROM and TO are SQL keywords, so they are quoted as column names.
        List<object[]> rows = Query(db, "SELECT AIRWAY, \"FROM\", \"TO\", TYPE, RESISTANCE, AIRFLOW, HEADLOSS FROM NETWORKCALCULATIONRESULTS ORDER BY Id");
        Assert.Equal(4, rows.Count);
        foreach (Row printed in result.Network().Values)
        {
            object[] row = rows.Single(r => (long)r[0] == printed.Airway);
            Assert.Equal(new object[] { (long)printed.From, (long)printed.To, (long)printed.Type }, row[1..4]);
            Assert.Equal(printed.Resistance, (double)row[4], 4);
            // The tolerances allow for the rounding in the printed table that the database values
            // are compared with.
            Assert.Equal(printed.Flow, (double)row[5], 0.06);
            Assert.Equal(printed.HeadLoss, (double)row[6], 6);
        }
        // Assert.All passes on an empty result, so the next line checks that FANCALCS has rows at
        // all.
        Assert.All(Query(db, "SELECT AirwayNo, NTW FROM FANCALCS"), r => Assert.Equal(new object[] { 4L, -5L }, r));
        Assert.NotEmpty(Query(db, "SELECT * FROM FANCALCS"));
        Assert.Equal(new object[] { 1L, 0.0, "1a", 0L, 2L }, Query(db, "SELECT * FROM MESHHEADER").Single());
        Assert.Single(Query(db, "SELECT name FROM sqlite_master WHERE type = 'index' AND name = 'CRITICALAIRWAYS_Index'"));
    }

    [Fact]
    public void SecondRunReplacesTheFirstRunsRows()
    {
        string db = NewDatabase();
        Network().Run(db);
        Network().Run(db);
        // The second run leaves exactly four rows, one for each airway, rather than eight.
        Assert.Equal(4L, Query(db, "SELECT count(*) FROM NETWORKCALCULATIONRESULTS").Single()[0]);
        Assert.Single(Query(db, "SELECT * FROM MESHHEADER"));
    }

    [Fact]
    public void EncryptThenDecryptKeepsTheRows()
    {
        string db = NewDatabase();
        Network().Run(db);
        List<object[]> before = Query(db, "SELECT * FROM NETWORKCALCULATIONRESULTS");

        Assert.Equal(0, Start.Run("encrypt", db).ExitCode);
        // After encryption, plain SQLite cannot read the file at all.
        var error = Assert.Throws<InvalidOperationException>(() => Query(db, "SELECT * FROM NETWORKCALCULATIONRESULTS"));
        Assert.Contains("not a database", error.Message);

        Assert.Equal(0, Start.Run("decrypt", db).ExitCode);
        // The rows are compared cell by cell, in order, with those read before encryption.
        Assert.Equal(before, Query(db, "SELECT * FROM NETWORKCALCULATIONRESULTS"));
    }

    [Fact]
    public void ClearInputEmptiesInputTablesAndKeepsOutputTables()
    {
        string db = NewDatabase();
        Network().Run(db);
        // AIRWAYS is created after the run as an input table, so clear-input has something to
        // empty next to the output tables.
        Query(db, "CREATE TABLE AIRWAYS (NO INTEGER); INSERT INTO AIRWAYS VALUES (1)");

        Assert.Equal(0, Start.Run("clear-input", db).ExitCode);
        Assert.Empty(Query(db, "SELECT * FROM AIRWAYS"));
        Assert.Equal(4L, Query(db, "SELECT count(*) FROM NETWORKCALCULATIONRESULTS").Single()[0]);
    }
}
