/*
 * Runs timed simulations that hold events and checks the notices printed at each event's time and
 * the network tables that follow. They cover each event kind, units of fire data, a fire after a
 * cleared fire, and ignored events: a missing airway, an empty fan curve and a zero step. They
 * also cover fan events that create fans and events that recur.
 */
namespace Melvania.Tests;

public class EventTests
{
    /// <summary>
    /// This three-point curve, shared by every test here, is the base fan on airway 4 of the timed
    /// network.
    /// </summary>
    private static readonly (double, double)[] Curve = { (20000, 4.0), (50000, 3.0), (80000, 1.0) };

    // Two equal parallel airways in 80 F air between an intake and a return, and a fan that closes the circuit.
    private static Config Timed() => new Config().Set("NetworkOnly", 0).Set("TimeIntervalForReport", 5)
        .Junction(1).Junction(2, temperature: 80).Junction(3)
        .Airway(1, 1, 2, 1.0).Airway(2, 2, 3, 2.0).Airway(3, 2, 3, 2.0).Airway(4, 3, 1, 0.0, type: 1)
        .Fan(4, Curve);

    /// <summary>
    /// Builds, for example,
    /// &lt;FanEvent&gt;&lt;EventType&gt;2&lt;/EventType&gt;&lt;TS&gt;30&lt;/TS&gt;...&lt;/FanEvent&gt;
    /// inside &lt;FanEvents&gt;, which matches the list field of the same name.
    /// </summary>
    private static Config Event(Config config, string kind, int type, double ts, string body) =>
        config.Add(kind + "s", $"<{kind}><EventType>{type}</EventType><TS>{ts}</TS>{body}</{kind}>");

    /// <summary>
    /// A time of 25 looks for "NETWORK AT 25.00 MIN. AFTER EVENT". The last table with that heading
    /// is used, so if the heading is printed more than once, the later table counts.
    /// </summary>
    private static Dictionary<int, Row> At(Result result, double minutes) =>
        result.Tables().Last(t => t.Heading == $"NETWORK AT {minutes:0.00} MIN. AFTER EVENT").Rows;

    [Fact]
    public void EachEventKindIsAppliedAtItsTime()
    {
        Config config = Timed();
        // The events are added out of time order and in separate lists; the run still applies each
        // one at its own TS.
        Event(config, "FireSourceEvent", 3, 10, "<AirwayNo>2</AirwayNo><ContamFlowRate>20</ContamFlowRate><HeatInput>5000</HeatInput><StandardAirFlow>20000</StandardAirFlow><TransitionTime>5</TransitionTime>");
        Event(config, "ChangeTimeIncrementEvent", 5, 15, "<TimeIncrement>10</TimeIncrement>");
        Event(config, "AirwayNormalEvent", 1, 20, "<AirwayNo>3</AirwayNo><StandardResistance>8</StandardResistance>");
        Event(config, "FanEvent", 2, 30, $"<AirwayNo>4</AirwayNo><Count>3</Count><Data>{Config.Points(new[] { (30000.0, 6.0), (60000.0, 5.0), (90000.0, 3.0) })}</Data>");
        Event(config, "ClearFireEvent", 4, 45, "<AirwayNo>2</AirwayNo>");
        Event(config, "ChangeOutputTimeIntervalEvent", 6, 0, "<TimeIntervalForReport>20</TimeIntervalForReport>");
        Event(config, "ShowDetailedJunctionOutputEvent", 7, 0, "<JunctionNo>0</JunctionNo>");
        Result result = config.Run();

        Assert.Equal(0, result.ExitCode);
        Assert.Contains(" * ATTENTION *  BRANCH    2 CAUGHT IN FIRE AT  10.00 MIN.", result.Output);
        Assert.Contains(" * ATTENTION *  SIMULATION STEP WAS CHANGED FROM 0005.00 TO 0010.00 AT 0015.00 MINS. AFTER EVENT.", result.Output);
        Assert.Contains(" R =    8.000 AT  20.0 MIN. AFTER EVENT.", result.Output);
        Assert.Contains(" * ATTENTION *  THE FOLLOWING CHARACTERISTICS FOR FAN 4\r\n ACTIVATED AT   30.00 MIN. AFTER EVENT.", result.Output);
        Assert.Contains(" * ATTENTION *  FIRE 2 CEESED AT 0045.00 MIN.", result.Output);
        // The output ends with this quoted heading once line endings are made the same.
        Assert.EndsWith("\"NON-STEADY STATE SIMULATION OUTPUT\"" + Environment.NewLine, result.Output.Replace("\r\n", Environment.NewLine));

        // The fire marks airway 2; airway 3's standard resistance of 8 is scaled by its air's absolute
        // temperature against the reference, squared, and its share of the flow falls as the root of
        // the resistances; the stronger fan curve raises the total flow; the cleared fire restores the type.
        Assert.Equal(10, At(result, 10)[2].Type);
        // A burning airway prints as type 10, and with equal resistances the two parallel airways
        // still share the flow equally.
        Assert.Equal(At(result, 10)[2].Flow, At(result, 10)[3].Flow, 1.0);
        // (540 / 520)^2 is about 1.0784, so the standard 8 becomes about 8.627 in the 80 F air.
        double resistance = 8 * Math.Pow((80 + 460) / (60.0 + 460), 2);
        Assert.Equal(resistance, At(result, 25)[3].Resistance, 4);
        // sqrt(2 / 8.627) is about 0.4815 of airway 2's flow.
        Assert.Equal(Math.Sqrt(2 / resistance), At(result, 25)[3].Flow / At(result, 25)[2].Flow, 3);
        Assert.True(At(result, 35)[1].Flow > At(result, 25)[1].Flow + 10000);
        // Clearing the fire returns airway 2 to type 0.
        Assert.Equal(0, At(result, 45)[2].Type);
    }

    [Fact]
    public void FireParametersArePrintedInTheOutputUnits()
    {
        // 2118.88 ft3/min is 1 m3/s: both the fume flow and the reference flow are airflows.
        Result result = Event(Timed().Set("OutputUnits", "Metric"), "FireSourceEvent", 3, 10,
            "<AirwayNo>2</AirwayNo><ContamFlowRate>2118.88</ContamFlowRate><StandardAirFlow>21188.8</StandardAirFlow><TransitionTime>5</TransitionTime>").Run();
        // With metric output, the fume flow of 2118.88 ft3/min prints as 1. and the reference flow
        // of 21188.8 prints as 10.
        Assert.Contains(" FLOWRATE    CONC.    HEAT       (%)      FUME P O2  HEAT PO2    REF. Q\r\n\r\n       1.", result.Output);
        Assert.Contains("       10.", result.Output);
    }

    [Fact]
    public void FireAfterAClearedFireIsTheActiveOne()
    {
        // This fire is on airway 2 from the start; it is cleared at 10 minutes before the event
        // fire on airway 3 at 20 minutes.
        Config config = Timed().Add("Fires", "<Fire><AirwayNo>2</AirwayNo><ContamConcentration>5</ContamConcentration><TransitionTime>5</TransitionTime></Fire>");
        Event(config, "ClearFireEvent", 4, 10, "<AirwayNo>2</AirwayNo>");
        Event(config, "FireSourceEvent", 3, 20, "<AirwayNo>3</AirwayNo><ContamConcentration>7</ContamConcentration><TransitionTime>5</TransitionTime>");
        Result result = config.Run();
        // The printed fire data show concentration 7.00 with no fume flow, which are the values of
        // the second fire.
        Assert.Contains("       0.     7.00", result.Output);
        Assert.Equal(0, At(result, 20)[2].Type);
        Assert.Equal(10, At(result, 20)[3].Type);
    }

    [Fact]
    public void EventOnMissingAirwayIsIgnored()
    {
        Result result = Event(Timed(), "AirwayNormalEvent", 1, 10, "<AirwayNo>99</AirwayNo><StandardResistance>8</StandardResistance>").Run();
        Assert.Contains(" * ATTENTION *  AIRWAY 99 NOT FOUND, DATA IGNORED.", result.Output);
        // Equal flows at 0 and 60 minutes show that the ignored event changed nothing.
        Assert.Equal(At(result, 0)[1].Flow, At(result, 60)[1].Flow, 1.0);
    }

    [Fact]
    public void FanEventWithoutPointsIsIgnoredWithWarning()
    {
        Result result = Event(Timed(), "FanEvent", 2, 10, "<AirwayNo>4</AirwayNo><Count>0</Count>").Run();
        Assert.Contains("* WARNING *  INVALID NUMBER OF DATA POINTS FOR A FAN CURVE,\r\nWHICH IN THE TIME TABLE IS 1 TO 40.", result.Output);
        // The warning leaves the fan's old curve in place, so the flow stays the same.
        Assert.Equal(At(result, 0)[1].Flow, At(result, 60)[1].Flow, 1.0);
    }

    [Fact]
    public void InvalidTimeStepIsIgnoredWithWarning()
    {
        Result result = Event(Timed(), "ChangeTimeIncrementEvent", 5, 10, "<TimeIncrement>0</TimeIncrement>").Run();
        Assert.Contains("* WARNING *  INVALID SIMULATION STEP (0000.00) IGNORED", result.Output);
        // The 15-minute table still appears, so the run went on with its old step.
        Assert.Contains(result.Tables(), t => t.Heading == "NETWORK AT 15.00 MIN. AFTER EVENT");
    }

    [Fact]
    public void FanEventTurnsAnAirwayIntoAFan()
    {
        Result result = Event(Timed(), "FanEvent", 2, 10, $"<AirwayNo>1</AirwayNo><Count>3</Count><Data>{Config.Points(new[] { (30000.0, 6.0), (60000.0, 5.0), (90000.0, 3.0) })}</Data>").Run();
        // Airway 1 now prints as type 1, and with two fans in series the flow rises by more than
        // 10000.
        Assert.Equal(1, At(result, 10)[1].Type);
        Assert.True(At(result, 10)[1].Flow > At(result, 0)[1].Flow + 10000);
    }

    [Fact]
    public void FanEventWithOnePointMakesAFixedPressureFan()
    {
        Result result = Event(Timed(), "FanEvent", 2, 10, $"<AirwayNo>4</AirwayNo><Count>1</Count><Data>{Config.Points(new[] { (50000.0, 3.0) })}</Data>").Run();
        Assert.Contains(" * ATTENTION *  AIRWAY 4 BECAME A FAN BRANCH WITH PRESSURE", result.Output);
        // 3 in. w.g. across airway 1 (R 1) and the two parallel airways (R 2 each, together 0.5).
        Assert.Equal(Math.Sqrt(3.0E10 / 1.5), At(result, 10)[1].Flow, 20.0);
    }

    [Fact]
    public void PeriodicEventRecurs()
    {
        Config config = Timed();
        Event(config, "AirwayNormalEvent", 1, 20, "<AirwayNo>3</AirwayNo><StandardResistance>8</StandardResistance><Periodic>true</Periodic><RecurringInterval>20</RecurringInterval>");
        Result result = config.Run();
        // An interval of 20 from the first time of 20 applies the change again at 40 and 60
        // minutes.
        foreach (string time in new[] { "20.0", "40.0", "60.0" })
        {
            Assert.Contains($" R =    8.000 AT  {time} MIN. AFTER EVENT.", result.Output);
        }
    }
}
