using System;
using System.Collections.Generic;

namespace MELVANIA
{
    /// <summary>
    /// The airflow through the network: the airway order, the spanning tree and its meshes, and the
    /// mesh iteration that balances friction against fan pressure and natural ventilation.
    /// </summary>
    public partial class MFireConfig : IDisposable
    {
        /// <summary>
        /// Each mesh must balance within this pressure (in. w.g.), the criterion InitializeFire2 prints.
        /// </summary>
        private const double MeshCriterion = 0.0002;

        /// <summary>
        /// An airway's air starts at the temperature of its start junction.
        /// </summary>
        internal void SetAirwayTemperatures()
        {
            for (int i = 0; i < NumOfAirways; i++)
            {
                Junction start = Junctions.Find(junction => junction.Number == Airways[i].StartJunction);
                if (start != null)
                {
                    Airways[i].Temperature = start.Temperature;
                }
            }
        }

        /// <summary>
        /// Fits each fan's curve from its flows (CurveCoefficients) and pressures (FlowPoints).
        /// A fan read from the file gets both arrays from its Data.
        /// </summary>
        private void FitFanCurves(double[] lowerBounds, double[] upperBounds)
        {
            for (int f = 0; f < NumOfFans; f++)
            {
                Fan fan = Fans[f];
                if (fan.CurveCoefficients == null)
                {
                    fan.CurveCoefficients = new double[40];
                    fan.FlowPoints = new double[40];
                    for (int p = 0; p < Math.Min(fan.DataCount, fan.Data.Count); p++)
                    {
                        fan.CurveCoefficients[p] = fan.Data[p].AirFlowData;
                        fan.FlowPoints[p] = fan.Data[p].PressureData;
                    }
                }
                if (fan.DataCount < 2)
                {
                    continue;
                }
                fan.FanRegression = new PolynomialFit();
                if (fan.CurveFittingMethod == 0)
                {
                    fan.FanRegression.SetTermCount(3);
                }
                for (int p = 0; p < fan.DataCount; p++)
                {
                    fan.FanRegression.AddPoint(fan.CurveCoefficients[p], fan.FlowPoints[p]);
                }
                fan.FanRegression.Evaluate(fan.CurveCoefficients[0]);
                // The bounds are shared by every fit, so each fan keeps its own.
                lowerBounds[f] = PolynomialFit.LowerBound;
                upperBounds[f] = PolynomialFit.UpperBound;
            }
        }

        /// <summary>
        /// Takes a spanning tree from the front of airwayOrder. The tree is laid out for BuildMeshList:
        /// a junction's parent stands at a higher position, and each chord's EndJunction is negated.
        /// </summary>
        private void BuildTree()
        {
            Dictionary<int, int> indexOf = new Dictionary<int, int>();
            for (int j = 0; j < NumOfJunctions; j++)
            {
                indexOf[Junctions[j].Number] = j;
            }
            int[] component = new int[NumOfJunctions];
            for (int j = 0; j < NumOfJunctions; j++)
            {
                component[j] = j;
            }
            Func<int, int> root = null;
            root = j => component[j] == j ? j : (component[j] = root(component[j]));
            List<int>[] treeAirways = new List<int>[NumOfJunctions];
            for (int j = 0; j < NumOfJunctions; j++)
            {
                treeAirways[j] = new List<int>();
            }
            foreach (int airway in airwayOrder)
            {
                int start = root(indexOf[Airways[airway].StartJunction]);
                int end = root(indexOf[Airways[airway].EndJunction]);
                if (start == end)
                {
                    Airways[airway].EndJunction = -Airways[airway].EndJunction;
                    continue;
                }
                component[start] = end;
                treeAirways[indexOf[Airways[airway].StartJunction]].Add(airway);
                treeAirways[indexOf[Airways[airway].EndJunction]].Add(airway);
            }

            // Breadth first from the start junction; reversed, the order puts parents after children.
            junctionNumbers = new int[NumOfJunctions];
            junctionOfEntry = new int[NumOfJunctions];
            meshEntries = new MeshEntry[NumOfJunctions];
            bool[] reached = new bool[NumOfJunctions];
            int position = NumOfJunctions;
            int first = indexOf.ContainsKey(StartJunction) ? indexOf[StartJunction] : 0;
            for (int seed = -1; seed < NumOfJunctions; seed++)
            {
                int top = seed < 0 ? first : seed;
                if (reached[top])
                {
                    continue;
                }
                reached[top] = true;
                Queue<int> queue = new Queue<int>();
                queue.Enqueue(top);
                position--;
                junctionNumbers[position] = Junctions[top].Number;
                junctionOfEntry[position] = Junctions[top].Number;
                meshEntries[position] = new MeshEntry();
                while (queue.Count > 0)
                {
                    int parent = queue.Dequeue();
                    foreach (int airway in treeAirways[parent])
                    {
                        int start = indexOf[Airways[airway].StartJunction];
                        int child = start == parent ? indexOf[Airways[airway].EndJunction] : start;
                        if (reached[child])
                        {
                            continue;
                        }
                        reached[child] = true;
                        queue.Enqueue(child);
                        position--;
                        junctionNumbers[position] = Junctions[child].Number;
                        junctionOfEntry[position] = Junctions[parent].Number;
                        meshEntries[position] = new MeshEntry();
                        meshEntries[position].AirwayIndex = airway;
                        meshEntries[position].FlowDirection = start == parent ? 1 : -1;
                    }
                }
            }
        }

        /// <summary>
        /// Each airway's natural ventilation: its air density times its fall from start to end junction.
        /// </summary>
        private void ComputeAirwayNvp()
        {
            for (int i = 0; i < NumOfAirways; i++)
            {
                Junction start = Junctions.Find(junction => junction.Number == Airways[i].StartJunction);
                Junction end = Junctions.Find(junction => junction.Number == Airways[i].EndJunction);
                double density = ReferenceDensity * (ReferenceTemperature + 460.0) / (Airways[i].Temperature + 460.0);
                Airways[i].Nvp = density * (start.Elevation - end.Elevation);
            }
        }

        /// <summary>
        /// Computes the airflow through the network and leaves it in each airway's FlowRate.
        /// </summary>
        internal void ComputeAirflow()
        {
            double[] lowerBounds = new double[NumOfFans];
            double[] upperBounds = new double[NumOfFans];
            FitFanCurves(lowerBounds, upperBounds);
            airwayOrder = new int[NumOfAirways];
            SortAirways(phase == MFirePhase.MFire2 ? 1 : 0, false);
            BuildTree();
            int count = 0;
            BuildMeshList(ref count, iterationIndex++);
            ComputeAirwayNvp();
            ComputeTotalNvp();

            // The fan record of each fan airway, or -1.
            int[] fanOf = new int[NumOfAirways];
            for (int i = 0; i < NumOfAirways; i++)
            {
                fanOf[i] = -1;
            }
            for (int f = 0; f < NumOfFans; f++)
            {
                int airway = FindAirwayIndex(Fans[f].AirwayNo);
                if (airway >= 0 && Airways[airway].Type == AirwayType.Fan)
                {
                    fanOf[airway] = f;
                }
            }

            // The flows are the sums of the mesh flows, which start from each chord's given flow.
            double[] flows = new double[NumOfAirways];
            foreach (Mesh mesh in Meshes)
            {
                double chordFlow = Airways[mesh.MeshList[0].AirwayIndex].FlowRate;
                foreach (MeshEntry entry in mesh.MeshList)
                {
                    flows[entry.AirwayIndex] += entry.FlowDirection * chordFlow;
                }
            }

            bool balanced = false;
            for (int iteration = 0; iteration < maxAirflowIterations && !balanced; iteration++)
            {
                balanced = true;
                foreach (Mesh mesh in Meshes)
                {
                    // A mesh closed by a fixed-flow airway keeps that flow.
                    if (Airways[mesh.MeshList[0].AirwayIndex].Type == -1)
                    {
                        continue;
                    }
                    double pressure = mesh.AccumulatedNVP;
                    double slope = 0.0;
                    double resistance = 0.0;
                    foreach (MeshEntry entry in mesh.MeshList)
                    {
                        Airway airway = Airways[entry.AirwayIndex];
                        double flow = flows[entry.AirwayIndex];
                        int fan = fanOf[entry.AirwayIndex];
                        if (airway.Type == AirwayType.Fan && fan < 0)
                        {
                            // A fixed-pressure fan: its Resistance holds the pressure.
                            pressure -= entry.FlowDirection * airway.Resistance;
                            continue;
                        }
                        pressure += entry.FlowDirection * airway.Resistance * flow * Math.Abs(flow) / 1.0E10;
                        resistance += airway.Resistance;
                        if (fan >= 0)
                        {
                            double fanPressure = 0.0;
                            if (Fans[fan].DataCount < 2)
                            {
                                CalculateFanFirstPoint(fan, flow, ref fanPressure, airway.Temperature, false);
                            }
                            else
                            {
                                PolynomialFit.LowerBound = lowerBounds[fan];
                                PolynomialFit.UpperBound = upperBounds[fan];
                                CalculateFanPressureAtFlow(fan, flow, ref fanPressure, airway.Temperature, false);
                                double step = Math.Max(Math.Abs(flow) * 1.0E-3, 1.0);
                                double fall = (Fans[fan].FanRegression.Evaluate(flow - step) - Fans[fan].FanRegression.Evaluate(flow + step)) / (2.0 * step);
                                slope += Math.Max(fall, 0.0) * (ReferenceTemperature + 460.0) / (airway.Temperature + 460.0);
                            }
                            pressure -= entry.FlowDirection * fanPressure;
                            slope += Fans[fan].PressureSlope;
                        }
                    }
                    // The friction slope takes each flow as at least the one that would balance the
                    // mesh pressure alone, so that a start from no flow moves by half that flow.
                    double balancingFlow = resistance > 0.0 ? Math.Sqrt(Math.Abs(pressure) * 1.0E10 / resistance) : 0.0;
                    foreach (MeshEntry entry in mesh.MeshList)
                    {
                        Airway airway = Airways[entry.AirwayIndex];
                        if (airway.Type != AirwayType.Fan || fanOf[entry.AirwayIndex] >= 0)
                        {
                            slope += 2.0 * airway.Resistance * Math.Max(Math.Abs(flows[entry.AirwayIndex]), balancingFlow) / 1.0E10;
                        }
                    }
                    if (Math.Abs(pressure) > MeshCriterion)
                    {
                        balanced = false;
                    }
                    if (slope > 0.0)
                    {
                        double correction = -pressure / slope;
                        foreach (MeshEntry entry in mesh.MeshList)
                        {
                            flows[entry.AirwayIndex] += entry.FlowDirection * correction;
                        }
                    }
                }
            }
            if (!balanced)
            {
                CLogger.LogMsg(LogSeverityLevel.WARNING, "\r\n * WARNING *  THE AIRFLOW DID NOT BALANCE WITHIN " + maxAirflowIterations + " ITERATIONS.\r\n", true);
            }
            for (int i = 0; i < NumOfAirways; i++)
            {
                Airways[i].FlowRate = flows[i];
            }
        }

        /// <summary>
        /// Prints the airway table in the output units and queues one NETWORKCALCULATIONRESULTS row per
        /// airway. InitializeFire2 passes 1; every mode prints the same table.
        /// </summary>
        private void NGOUT_VENT(int mode)
        {
            bool metric = OutputUnits == EngineeringUnits.Metric;
            string heading = phase == MFirePhase.MFire2
                ? " NETWORK AT " + TimeAfterEvent.ToString("0.00") + " MIN. AFTER EVENT"
                : " NETWORK CALCULATION RESULTS";
            COutput.OutMsg("\r\n" + heading + "\r\n\r\n"
                + " AIRWAY  FROM    TO  TYPE   RESISTANCE      AIRFLOW    HEAD LOSS\r\n"
                + (metric ? "                         (NS2/M8)       (M3/S)         (PA)\r\n"
                          : "                     (IN.W.G./(1E5 CFM)^2)  (CFM)    (IN.W.G.)\r\n"));
            for (int i = 0; i < NumOfAirways; i++)
            {
                Airway airway = Airways[i];
                double resistance = ConvertUnits(ConversionType.Resistance, airway.Resistance, OutputUnits);
                double flow = ConvertUnits(ConversionType.Airflow, airway.FlowRate, OutputUnits);
                // A fixed-pressure fan's Resistance holds its pressure; the airway itself has no friction.
                bool fixedPressure = airway.Type == AirwayType.Fan && !Fans.Exists(fan => fan.AirwayNo == airway.Number);
                double friction = fixedPressure ? 0.0 : airway.Resistance * airway.FlowRate * Math.Abs(airway.FlowRate) / 1.0E10;
                double headLoss = ConvertUnits(ConversionType.Pressure, friction, OutputUnits);
                COutput.OutMsg(AlignRight(airway.Number.ToString("0"), 7) + AlignRight(airway.StartJunction.ToString("0"), 6)
                    + AlignRight(airway.EndJunction.ToString("0"), 6) + AlignRight(airway.Type.ToString("0"), 6)
                    + AlignRight(resistance.ToString("0.0000"), 13) + AlignRight(flow.ToString("0.0"), 13)
                    + AlignRight(headLoss.ToString("0.000000"), 13) + "\r\n");
                CQueue.QueueMsg("NETWORKCALCULATIONRESULTS", airway.Number + "," + airway.StartJunction + "," + airway.EndJunction + ","
                    + airway.Type + "," + resistance + "," + flow + "," + headLoss);
            }
        }
    }
}
