/*
 * Supplies the helpers that the tests share. Config edits a copy of the shared settings document
 * through chained calls and writes it to a temporary file. Start runs the built program in its own
 * process on that file, and Result splits what it printed into network tables keyed by airway
 * number.
 */
using System.Diagnostics;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Melvania.Tests;

/// <summary>
/// A configuration file that a test builds on the shared settings in data/settings.xml.
/// </summary>
internal sealed class Config
{
    /// <summary>
    /// Each Config loads its own copy of the settings, so one test's changes never reach another
    /// test.
    /// </summary>
    private readonly XDocument document = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "data", "settings.xml"));

    public Config Set(string name, object value)
    {
        // Set changes the first child with that name or appends a new one, and it writes numbers
        // with invariant culture so the decimal point is always a dot.
        XElement element = document.Root.Element(name);
        if (element == null)
        {
            document.Root.Add(element = new XElement(name));
        }
        element.Value = Convert.ToString(value, CultureInfo.InvariantCulture);
        return this;
    }

    /// <summary>
    /// The list element is created on first use, and items are appended in call order.
    /// </summary>
    public Config Add(string list, string xml)
    {
        XElement element = document.Root.Element(list);
        if (element == null)
        {
            document.Root.Add(element = new XElement(list));
        }
        element.Add(XElement.Parse(xml));
        return this;
    }

    public Config Junction(int number, double elevation = 0, double temperature = 60) =>
        Add("Junctions", $"<Junction><Number>{number}</Number><Temperature>{temperature}</Temperature><Elevation>{elevation}</Elevation></Junction>");

    /// <summary>
    /// Every airway gets the same length of 100, area of 100 and perimeter of 40; extra is appended
    /// as raw XML inside the airway.
    /// </summary>
    public Config Airway(int number, int from, int to, double resistance, int type = 0, string extra = "") =>
        Add("Airways", $"<Airway><Number>{number}</Number><StartJunction>{from}</StartJunction><EndJunction>{to}</EndJunction><Type>{type}</Type>"
            + $"<Resistance>{resistance}</Resistance><Length>100</Length><CrossSectionalArea>100</CrossSectionalArea><Perimeter>40</Perimeter>{extra}</Airway>");

    /// <summary>
    /// DataCount always equals the number of points passed in.
    /// </summary>
    public Config Fan(int airway, params (double Flow, double Pressure)[] points) =>
        Add("Fans", $"<Fan><AirwayNo>{airway}</AirwayNo><DataCount>{points.Length}</DataCount><Data>{Points(points)}</Data></Fan>");

    public static string Points((double Flow, double Pressure)[] points) =>
        string.Concat(points.Select(p => $"<FanDataPoint><AirFlowData>{p.Flow}</AirFlowData><PressureData>{p.Pressure}</PressureData></FanDataPoint>"));

    public string Write()
    {
        string path = Path.Combine(Path.GetTempPath(), "melvania-" + Guid.NewGuid().ToString("N") + ".xml");
        document.Save(path);
        return path;
    }

    /// <summary>
    /// The configuration path comes first, followed by any further arguments such as a database
    /// path.
    /// </summary>
    public Result Run(params string[] more) => Start.Run(new[] { Write() }.Concat(more).ToArray());
}

/// <summary>
/// One airway row of a printed network table.
/// </summary>
internal sealed record Row(int Airway, int From, int To, int Type, double Resistance, double Flow, double HeadLoss);

internal sealed record Result(int ExitCode, string Output, string Errors)
{
    /// <summary>
    /// The pattern expects three unsigned integers, then a type that may be negative, then three
    /// tokens parsed as doubles.
    /// </summary>
    private static readonly Regex RowPattern = new(@"^\s*(\d+)\s+(\d+)\s+(\d+)\s+(-?\d+)\s+(\S+)\s+(\S+)\s+(\S+)\s*$");

    /// <summary>
    /// The printed network tables in order, each keyed by its heading.
    /// </summary>
    public List<(string Heading, Dictionary<int, Row> Rows)> Tables()
    {
        var tables = new List<(string, Dictionary<int, Row>)>();
        foreach (string line in Output.Split('\n').Select(l => l.TrimEnd('\r')))
        {
            // A line starting with " NETWORK " opens a new table, and rows seen before the first
            // heading are dropped.
            if (line.StartsWith(" NETWORK "))
            {
                tables.Add((line.Trim(), new Dictionary<int, Row>()));
            }
            Match match = RowPattern.Match(line);
            if (match.Success && tables.Count > 0)
            {
                double D(int group) => double.Parse(match.Groups[group].Value, CultureInfo.InvariantCulture);
                var row = new Row((int)D(1), (int)D(2), (int)D(3), (int)D(4), D(5), D(6), D(7));
                // A later row with the same airway number in the same table replaces the earlier
                // one.
                tables[^1].Item2[row.Airway] = row;
            }
        }
        return tables;
    }

    /// <summary>
    /// If the program printed no table, the index throws.
    /// </summary>
    public Dictionary<int, Row> Network() => Tables()[0].Rows;
}

internal static class Start
{
    /// <summary>
    /// Starts the program as a user does and returns its exit code and what it printed.
    /// </summary>
    public static Result Run(params string[] args)
    {
        // The program is started through the dotnet host with its assembly path, just as a user
        // runs it.
        var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
        start.ArgumentList.Add(typeof(MELVANIA.Program).Assembly.Location);
        foreach (string arg in args)
        {
            start.ArgumentList.Add(arg);
        }
        using Process process = Process.Start(start);
        // Standard error is read in the background while standard output is read to the end, so
        // neither pipe can fill and stall the child process.
        Task<string> errors = process.StandardError.ReadToEndAsync();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return new Result(process.ExitCode, output, errors.Result);
    }
}
