/*
 * Runs the built program on small networks and checks the printed airflows against hand
 * calculations. Each test builds a configuration and reads the first network table by airway
 * number. The tests cover fixed-pressure fans, fitted fan curves, fixed-flow airways, natural
 * ventilation, and the junction and mesh balances of a bridge network.
 */
namespace Melvania.Tests;

public class AirflowTests
{
    [Fact]
    public void FixedPressureFanSplitsFlowBetweenParallelAirwaysAsRootOfInverseResistance()
    {
        // 1 in. w.g. across each airway: Q = sqrt(1E10 * P / R).
        Result result = new Config().Junction(1).Junction(2)
            .Airway(1, 1, 2, 1.0, type: 1)
            .Airway(2, 2, 1, 1.0)
            .Airway(3, 2, 1, 4.0)
            .Run();
        Dictionary<int, Row> rows = result.Network();
        // Each parallel airway takes 1 in. w.g.: with R 1 the flow is sqrt(1E10) = 100000, and
        // with R 4 it is sqrt(1E10 / 4) = 50000, so the ratio is 2.
        Assert.Equal(100000, rows[2].Flow, 20.0);
        Assert.Equal(50000, rows[3].Flow, 20.0);
        // The fan airway closes the circuit, so it carries the sum of the two branches.
        Assert.Equal(rows[2].Flow + rows[3].Flow, rows[1].Flow, 0.2);
        Assert.Equal(2.0, rows[2].Flow / rows[3].Flow, 3);
    }

    [Fact]
    public void FanOperatesWhereItsCurveMeetsTheResistance()
    {
        (double Flow, double Pressure)[] curve = { (20000, 4.0), (50000, 3.0), (80000, 1.0) };
        // The fan airway has no resistance, so the fan's whole pressure falls across airway 2 with
        // R 2.
        Result result = new Config().Junction(1).Junction(2)
            .Airway(1, 1, 2, 0.0, type: 1)
            .Airway(2, 2, 1, 2.0)
            .Fan(1, curve)
            .Run();
        Dictionary<int, Row> rows = result.Network();
        double q = rows[1].Flow;
        Assert.Equal(q, rows[2].Flow, 0.2);
        // The curve through three points is the quadratic that the fan's fit reproduces.
        double pressure = 0;
        // This is Lagrange interpolation: each point's pressure is weighted by the product of (q -
        // Qj) / (Qi - Qj) over the other points, which gives the one quadratic through all three.
        for (int i = 0; i < 3; i++)
        {
            double term = curve[i].Pressure;
            for (int j = 0; j < 3; j++)
            {
                term *= i == j ? 1 : (q - curve[j].Flow) / (curve[i].Flow - curve[j].Flow);
            }
            pressure += term;
        }
        // At 50000 the resistance needs 0.5 against the curve's 3, and at 80000 it needs 1.28
        // against 1, so the two must meet between them.
        Assert.InRange(q, 50000, 80000);
        Assert.Equal(pressure, 2.0 * q * q / 1.0E10, 3);
    }

    [Fact]
    public void FanCurvesOfManyPointsOfNoPressureAndAfterAnotherFanAreEachFittedOnTheirOwn()
    {
        // A loop of an airway and a fan airway, to which each case adds its fans.
        Config Loop() => new Config().Junction(1).Junction(2).Airway(1, 1, 2, 1.0).Airway(2, 2, 1, 0.0, type: 1);

        // 21 points on the line P = 5 - (Q - 10000) / 15000.
        var line = Enumerable.Range(0, 21).Select(i => (10000.0 + 3000 * i, 5 - 0.2 * i)).ToArray();
        Row many = Loop().Fan(2, line).Run().Network()[1];
        // The fan airway is the only source, so the head loss across airway 1 must equal the
        // pressure that the line gives at that flow.
        Assert.Equal(5 - (many.Flow - 10000) / 15000, many.HeadLoss, 3);

        Result flat = Loop().Fan(2, (20000, 0), (50000, 0), (80000, 0)).Run();
        Assert.Equal(0, flat.ExitCode);
        // With every pressure zero the run still ends normally and nothing moves.
        Assert.Equal(0, flat.Network()[1].Flow, 0.1);

        // The quadratic through the small fan's points falls to 0.975 at 32500 ft3/min and rises
        // beyond; the fan is held at that lowest pressure, whatever the larger fan fitted before it.
        Row small = Loop().Junction(3).Airway(3, 1, 3, 8.0).Airway(4, 3, 1, 0.0, type: 1)
            .Fan(2, (100000, 6), (300000, 4), (500000, 1)).Fan(4, (10000, 3), (20000, 1.6), (30000, 1))
            .Run().Network()[3];
        // Airway 3 is alone in its loop with fan 4, so its head loss is the fan's pressure; 0.975
        // in. w.g. across R 8 gives sqrt(0.975E10 / 8), about 34900 ft3/min, which is past the
        // 32500 where the curve turns.
        Assert.Equal(0.975, small.HeadLoss, 3);
    }

    [Fact]
    public void FixedFlowAirwayKeepsItsFlow()
    {
        Result result = new Config().Junction(1).Junction(2)
            .Airway(1, 1, 2, 1.0, type: 1)
            .Airway(2, 2, 1, 1.0)
            .Airway(3, 2, 1, 5.0, type: -1, extra: "<FlowRate>20000</FlowRate>")
            .Run();
        Dictionary<int, Row> rows = result.Network();
        // A type -1 airway keeps its FlowRate of 20000 despite its resistance of 5. Airway 2 still
        // takes the fan's 1 in. w.g. and carries 100000, so the fan carries 120000.
        Assert.Equal(20000, rows[3].Flow, 0.01);
        Assert.Equal(100000, rows[2].Flow, 20.0);
        Assert.Equal(120000, rows[1].Flow, 20.0);
    }

    [Fact]
    public void NaturalVentilationDrivesWarmAirUpTheUpcast()
    {
        // Cold air falls 1000 ft in airway 1 and warm air rises 1000 ft in airway 3.
        Result result = new Config()
            .Junction(1, 0, 50).Junction(2, -1000, 50).Junction(3, -1000, 100).Junction(4, 0, 100)
            .Airway(1, 1, 2, 1.0).Airway(2, 2, 3, 1.0).Airway(3, 3, 4, 1.0).Airway(4, 4, 1, 1.0)
            .Run();
        // The density is 2112.6 / (520 * 53.35), about 0.07615. The down and up airways differ by
        // 520/510 - 520/560, about 0.0910, over 1000 ft, giving about 1.333 in. w.g. Across the
        // four airways of R 1 in series, that makes sqrt(1.333E10 / 4), about 57700.
        double density = 2112.6 / ((60 + 460) * 53.35);
        double nvp = (density * 520 / 510 - density * 520 / 560) * 1000 / 5.2;
        double expected = Math.Sqrt(nvp * 1.0E10 / 4.0);
        foreach (Row row in result.Network().Values)
        {
            // The four airways form one series loop, so each carries the same flow, within 0.1
            // percent.
            Assert.Equal(expected, row.Flow, expected * 1.0E-3);
        }
    }

    [Fact]
    public void FlowsBalanceAtEveryJunctionAndAroundEveryMeshOfABridgeNetwork()
    {
        Result result = new Config().Junction(1).Junction(2).Junction(3).Junction(4).Junction(5)
            .Airway(1, 1, 2, 0.5).Airway(2, 2, 3, 1.0).Airway(3, 2, 4, 2.0).Airway(4, 3, 4, 1.5)
            .Airway(5, 3, 5, 2.0).Airway(6, 4, 5, 1.0).Airway(7, 5, 1, 0.0, type: 1)
            .Fan(7, (20000, 5.0), (60000, 4.0), (100000, 1.0))
            .Run();
        Dictionary<int, Row> rows = result.Network();
        Assert.Equal(7, rows.Count);
        for (int junction = 1; junction <= 5; junction++)
        {
            // Inflow minus outflow at each junction, using each airway's printed From and To.
            double balance = rows.Values.Where(r => r.To == junction).Sum(r => r.Flow) - rows.Values.Where(r => r.From == junction).Sum(r => r.Flow);
            Assert.Equal(0.0, balance, 0.5);
        }
        // The bridge airway 4 carries flow from junction 3 toward junction 4.
        Assert.True(rows[4].Flow > 0);
        // Around each mesh, the pressure drops of the two paths between the same junctions must
        // match: 2 then 4 against 3, and 5 against 4 then 6.
        Assert.Equal(0.0, rows[2].HeadLoss + rows[4].HeadLoss - rows[3].HeadLoss, 0.0005);
        Assert.Equal(0.0, rows[5].HeadLoss - rows[6].HeadLoss - rows[4].HeadLoss, 0.0005);
    }
}
