/*
 * Checks what validation does to a run: a bad network stops the run, while a value out of range
 * only warns. The tests also check resistance computed from an airway's dimensions and metric
 * input converted to imperial.
 */
namespace Melvania.Tests;

public class ValidationTests
{
    private static Config Loop() => new Config()
        .Junction(1).Junction(2)
        .Airway(1, 1, 2, 1.0, type: 1)
        .Airway(2, 2, 1, 4.0);

    [Fact]
    public void ValidNetworkPassesAndMissingEndJunctionFails()
    {
        Result valid = Loop().Run();
        Assert.Equal(0, valid.ExitCode);
        // Standard output begins with a version line of this form.
        Assert.Matches(@"^3\.0\.70\.\d+\r?\n", valid.Output);
        Assert.Equal(2, valid.Network().Count);

        Result invalid = Loop().Airway(3, 2, 9, 1.0).Run();
        Assert.Equal(1, invalid.ExitCode);
        // Junction 9 is not in the junction list, so the run fails with exit code 1 before
        // printing any table.
        Assert.Contains("AIRWAY 3 IS ISOLATED FROM THE NETWORK  FOR THE UNSPECIFIED END 9 IN JUNCTION LIST.", invalid.Errors);
        Assert.Empty(invalid.Tables());
    }

    [Fact]
    public void ResistanceIsComputedFromDimensionsWithDefaultReferenceValues()
    {
        // An out-of-range reference temperature becomes 75 F, and a missing density is computed from it.
        Result result = Loop().Set("ReferenceTemperature", 200)
            .Airway(3, 2, 1, 0.0, extra: "<FrictionFactor>100</FrictionFactor>").Run();
        // 2112.6 / (535 * 53.35) is about 0.07402, so the resistance is 400000 / 5.2E6 * 0.07402 /
        // 0.075, which is about 0.07591.
        double density = 2112.6 / ((75.0 + 460.0) * 53.35);
        double expected = 100 * 100 * 40 / (Math.Pow(100, 3) * 5.2) * density / 0.075;
        Assert.Equal(expected, result.Network()[3].Resistance, 4);
    }

    [Fact]
    public void WarningDoesNotStopTheRun()
    {
        Result result = Loop().Set("MaxDynamicIterations", 200).Run();
        // The range warning goes to standard error, and the run still prints its table and exits
        // with 0.
        Assert.Contains("'MaxDynamicIterations' MUST HAVE A VALUE OF 5 TO 80.    CURRENT INPUT = 200", result.Errors);
        Assert.Equal(0, result.ExitCode);
        Assert.Equal(2, result.Network().Count);
    }

    [Fact]
    public void MetricInputIsConvertedToImperial()
    {
        Result result = new Config()
            .Set("InputUnits", "Metric").Set("ReferenceTemperature", 15.5).Set("StartJunctionTemperature", 15.5)
            .Junction(1, temperature: 20).Junction(2, temperature: 20)
            .Airway(1, 1, 2, 0.0, type: -1, extra: "<FlowRate>10</FlowRate>")
            .Airway(2, 2, 1, 1.0)
            .Run();
        Assert.Equal(0, result.ExitCode);
        Dictionary<int, Row> rows = result.Network();
        // 10 m3/s is 21188.8 ft3/min, and both airways of the loop carry it.
        Assert.Equal(21188.8, rows[1].Flow, 1);
        Assert.Equal(21188.8, rows[2].Flow, 1);
        // The metric resistance of 1.0 given for airway 2 is printed as 8.953 in imperial units.
        Assert.Equal(8.953, rows[2].Resistance, 4);
    }
}
