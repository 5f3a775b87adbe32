using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using SQLitePCL;

using MELVANIA;

/// <summary>
/// The statements that DatabaseSession runs on the results database that Module1 opened.
/// </summary>
partial class DatabaseSession
{
    /// <summary>
    /// Whether the table exists.
    /// </summary>
    public static bool TableExists(String table)
    {
        return Exists("table", table);
    }

    /// <summary>
    /// Whether the index exists.
    /// </summary>
    public static bool IndexExists(String index)
    {
        return Exists("index", index);
    }

    private static unsafe bool Exists(String type, String name)
    {
        sqlite3 connection = Module1.Connection(nativeHandle);
        Check(raw.sqlite3_prepare_v2(connection, "SELECT count(*) FROM sqlite_master WHERE type = ?1 AND name = ?2 COLLATE NOCASE;", out sqlite3_stmt statement));
        try
        {
            raw.sqlite3_bind_text(statement, 1, type);
            raw.sqlite3_bind_text(statement, 2, name);
            Check(raw.sqlite3_step(statement));
            return raw.sqlite3_column_int(statement, 0) > 0;
        }
        finally
        {
            raw.sqlite3_finalize(statement);
        }
    }

    /// <summary>
    /// Runs a statement.
    /// </summary>
    public static unsafe void Execute(String sql)
    {
        Check(raw.sqlite3_exec(Module1.Connection(nativeHandle), EnsureStatementTerminated(sql)));
    }

    private static unsafe int Check(int result)
    {
        if (result != raw.SQLITE_OK && result != raw.SQLITE_ROW && result != raw.SQLITE_DONE)
        {
            throw new InvalidOperationException(raw.sqlite3_errmsg(Module1.Connection(nativeHandle)).utf8_to_string());
        }
        return result;
    }

    /// <summary>
    /// Empties a table that exists and leaves a missing one alone.
    /// </summary>
    public static void ClearTable(String table)
    {
        if (TableExists(table))
        {
            Execute("DELETE FROM \"" + table + "\"");
        }
    }

    /// <summary>
    /// Begins a batch of statements.
    /// </summary>
    public static void BeginTransaction()
    {
        Execute("BEGIN");
    }

    /// <summary>
    /// Commits the batch that BeginTransaction() began.
    /// </summary>
    public static void CommitTransaction()
    {
        Execute("COMMIT");
    }

    private unsafe void CloseDatabase()
    {
        Module1.Close(nativeHandle);
    }

    /// <summary>
    /// Opens the results database at path.
    /// </summary>
    public static unsafe void Open(String path)
    {
        IntPtr pathPtr = Marshal.StringToHGlobalAnsi(path);
        try
        {
            Module1.Open(nativeHandle, (sbyte*)pathPtr.ToPointer());
        }
        finally
        {
            Marshal.FreeHGlobal(pathPtr);
        }
    }

    /// <summary>
    /// Writes the rows that CQueue holds for destination into its table, which is created from the
    /// queue's header when missing. Values are bound as parameters and text values lose their quotes.
    /// </summary>
    public static unsafe void WriteQueued(String destination)
    {
        FieldInfo queueField = typeof(CQueue).GetField(destination);
        FieldInfo headerField = typeof(CQueue).GetField(destination + "_HEADER");
        if (queueField == null || headerField == null)
        {
            return;
        }
        ConcurrentQueue<String> queue = (ConcurrentQueue<String>)queueField.GetValue(null);
        String header = (String)headerField.GetValue(null);
        int open = header.IndexOf('(');
        String table = header.Substring(0, open).Trim().Split(' ')[2];
        List<String> columns = new List<String>();
        String key = null;
        foreach (String definition in header.Substring(open + 1, header.LastIndexOf(')') - open - 1).Split(','))
        {
            String name = definition.Trim().Split(' ')[0].Trim('"');
            if (definition.Contains("PRIMARY KEY"))
            {
                key = name;
            }
            else
            {
                columns.Add(name);
            }
        }
        String message;
        while (queue.TryDequeue(out message))
        {
            if (!indexesPending)
            {
                indexesPending = true;
                DropIndexes();
            }
            if (!TableExists(table))
            {
                Execute(header);
            }
            String[] values = ReplaceInfinityWithSentinel(message).Split(',');
            List<String> names = new List<String>(columns);
            // A row with one value more than the data columns carries its own key last; -1 leaves
            // the key to the database.
            if (key != null && values.Length > columns.Count)
            {
                names.Add(key);
            }
            String[] parameters = new String[names.Count];
            for (int k = 0; k < names.Count; k++)
            {
                parameters[k] = "?" + (k + 1);
            }
            sqlite3 connection = Module1.Connection(nativeHandle);
            Check(raw.sqlite3_prepare_v2(connection, "INSERT INTO \"" + table + "\" (\"" + String.Join("\",\"", names) + "\") VALUES (" + String.Join(",", parameters) + ");", out sqlite3_stmt statement));
            try
            {
                for (int k = 0; k < names.Count && k < values.Length; k++)
                {
                    Bind(statement, k + 1, values[k].Trim(), names[k] == key);
                }
                Check(raw.sqlite3_step(statement));
            }
            finally
            {
                raw.sqlite3_finalize(statement);
            }
        }
    }

    private static void Bind(sqlite3_stmt statement, int index, String value, bool isKey)
    {
        long whole;
        double real;
        if (isKey && value == "-1")
        {
            raw.sqlite3_bind_null(statement, index);
        }
        else if (value.Length >= 2 && value.StartsWith("'") && value.EndsWith("'"))
        {
            raw.sqlite3_bind_text(statement, index, value.Substring(1, value.Length - 2));
        }
        else if (long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out whole))
        {
            raw.sqlite3_bind_int64(statement, index, whole);
        }
        else if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out real))
        {
            raw.sqlite3_bind_double(statement, index, real);
        }
        else
        {
            raw.sqlite3_bind_text(statement, index, value);
        }
    }
}
