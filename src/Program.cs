/*
 * Runs the command-line program: log messages go to standard error, and output and data reports go
 * to standard output. It then prints the version and either applies a database command or loads
 * and runs an XML configuration. Exit code 2 means bad arguments or an unreadable configuration, 1
 * a failed command or run, and otherwise the run's own result.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace MELVANIA
{
    /// <summary>
    /// The start: runs a configuration, writing its results into a results database when one is
    /// named, or applies one of the results database commands.
    /// </summary>
    public static class Program
    {
        private const string Usage = "usage: Melvania <config.xml> [<results.db>] | encrypt <results.db> | decrypt <results.db> | clear-input <results.db>";

        public static int Main(string[] args)
        {
            // These handlers are subscribed before any other step, so every later message reaches
            // the console; the tests read standard error and standard output separately.
            CLogger.Instance().OnLogReceived += (severity, message) => Console.Error.WriteLine(message);
            COutput.Instance().OnOutputReceived += message => Console.Out.Write(message);
            COutput.Instance().OnDataReportReceived += report => Console.Out.Write(report);
            // The version is the first line of standard output, which the validation test matches.
            Console.WriteLine(Version.GetVersion());
            if (args.Length < 1 || args.Length > 2)
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }
            try
            {
                // Command words are checked before the path, so a configuration file named exactly
                // encrypt, decrypt or clear-input is never run. A command given alone makes
                // args[1] throw, and the catch below reports that with code 1.
                switch (args[0])
                {
                    case "encrypt":
                        DatabaseSession.EncryptDatabase(args[1]);
                        return 0;
                    case "decrypt":
                        DatabaseSession.DecryptDatabase(args[1]);
                        return 0;
                    case "clear-input":
                        // The using disposes the session even when opening or clearing throws.
                        using (new DatabaseSession())
                        {
                            DatabaseSession.Open(args[1]);
                            DatabaseSession.ClearInputTables();
                        }
                        return 0;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(args[0] + " failed: " + e.Message);
                return 1;
            }
            MFireConfig config;
            try
            {
                using (FileStream stream = File.OpenRead(args[0]))
                {
                    config = (MFireConfig)new XmlSerializer(typeof(MFireConfig)).Deserialize(stream);
                }
            }
            catch (Exception e)
            {
                // XmlSerializer wraps parse errors in an exception whose inner exception holds the
                // detail, so the inner message is printed when there is one.
                Console.Error.WriteLine("Cannot read the configuration " + args[0] + ": " + (e.InnerException ?? e).Message);
                return 2;
            }
            try
            {
                // A missing second argument passes null; the value Run returns becomes the exit
                // code, and the tests see 1 when validation fails.
                return config.Run(args.Length > 1 ? args[1] : null);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("The run stopped: " + e.Message);
                return 1;
            }
        }
    }
}
