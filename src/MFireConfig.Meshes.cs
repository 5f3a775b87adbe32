/*
 * Orders airways, traces meshes and works out fan pressures for a mine ventilation network held on
 * the shared Airways, Junctions, Fans, Fires and Meshes collections. SortAirways fills airwayOrder
 * and rewrites airway Type codes, which BuildMeshList and the fan routines rely on. BuildMeshList
 * rebuilds Meshes from airways whose EndJunction is negative. It carries each mesh's
 * AccumulatedNVP over by position from the previous list, and ComputeTotalNvp then updates those
 * values. Fan pressures and mesh headers are reported through CQueue, and the array helpers copy
 * airway and junction fields in and out.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MELVANIA
{
	public partial class MFireConfig : IDisposable
	{
		/// <summary>
		/// Fills airwayOrder from both ends. Airways with negative Type go at the back, filled
		/// downward in index order, and fan airways are stacked below them. Plain typed non-fan
		/// airways go at the front in index order. The gap between is filled by Type &gt;= 2
		/// airways in ascending ResistanceFlow. For example, with 5 airways where index 4 has Type
		/// -1 and index 3 carries a fan, slots 4 and 3 are taken first and the rest fill slots 0 to
		/// 2.
		/// </summary>
		private void SortAirways(int fireFlag, bool allFans)
		{
			int lastIndex = NumOfAirways - 1;
			int nextIndex = 0; // Start queues.
			int minIndex = 0;
			try
			{
				for (int index = 0; index < NumOfAirways; index++)
				{
					// Negative types are placed at the current back slot, so later ones end up
					// nearer the front of the tail.
					if (Airways[index].Type < 0)
					{
						airwayOrder[lastIndex] = index;
						lastIndex--;
					}
					else if (Airways[index].Type != 0 && Airways[index].Type != 10)
					{
						bool isFanAirway = false;
						for (int fanIndex = 0; fanIndex < NumOfFans; fanIndex++)
						{
							// Unless allFans is set, an airway only counts as a fan airway when
							// its Type is 1.
							if (Fans[fanIndex].AirwayNo == Airways[index].Number && (allFans || Airways[index].Type == 1))
							{
								isFanAirway = true;
								break;
							}
						}
						if (!isFanAirway)
						{
							airwayOrder[nextIndex] = index;
							nextIndex++;
						}
					}
					else
					{
						// Type 0 and 10 airways get their |R*Q| key and are recoded to 2, which
						// makes them candidates for the selection pass below.
						Airways[index].ResistanceFlow = Module1.Abs(Airways[index].Resistance * Airways[index].FlowRate);
						Airways[index].Type = 2;
					}
				}

				if (NumOfFans > 0)
				{
					for (int index = 0; index < NumOfAirways; index++)
					{
						for (int fanIndex = 0; fanIndex < NumOfFans; fanIndex++)
						{
							// Resets the fan's slope and iteration state and records where its
							// airway sits in the Airways array. The same Type 1 / allFans test as
							// the first pass applies, now seeing Types already recoded to 2.
							if (Fans[fanIndex].AirwayNo == Airways[index].Number && (allFans || Airways[index].Type == 1))
							{
								Fans[fanIndex].PressureSlope = 0.0;
								Fans[fanIndex].IterationCount = 0;
								Fans[fanIndex].AirwayIndex = index;
								airwayOrder[lastIndex] = index;
								lastIndex--;
								break;
							}
						}
					}
				}

				// Selection pass: each round picks the smallest ResistanceFlow among Type >= 2
				// airways, then sets it to Type 0 so it is not picked again. The loop runs until
				// the front and back queues meet.
				if (lastIndex > nextIndex - 1)
				{
					do
					{
						bool found = false;
						for (int index = 0; index < NumOfAirways; index++)
						{
							if (Airways[index].Type >= 2)
							{
								if (!found)
								{
									minIndex = index;
									found = true;
								}
								// A strict comparison keeps the lowest index among equal keys.
								if (Airways[minIndex].ResistanceFlow > Airways[index].ResistanceFlow)
								{
									minIndex = index;
								}
							}
						}
						airwayOrder[nextIndex] = minIndex;
						nextIndex++;
						Airways[minIndex].Type = 0;
					}
					while (lastIndex + 1 > nextIndex);
				}

				if (fireFlag > 0)
				{
					// Runs after ordering, so fire airways are marked Type 10 only for the next
					// call, where they take the recompute branch.
					for (int fireIndex = 0; fireIndex < NumOfFires; fireIndex++)
					{
						for (int index = 0; index < NumOfAirways; index++)
						{
							if (Fires[fireIndex].AirwayNo == Airways[index].Number)
							{
								Airways[index].Type = 10;
								break;
							}
						}
					}
				}
			}
			catch (Exception)
			{
				// Logs and rethrows, so callers still see the original exception.
				CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n CRITICAL PROBLEM in MF_ARR. \r\n", true);
				throw;
			}
		}

		/// <summary>
		/// Dumps the arrays as labelled text sections. Each section starts with a header of label
		/// plus count, followed by one line per element holding the label, 0-based index, 1-based
		/// index and value. The airway sections are sized by startJunctions.Length, so
		/// endJunctions, types, numbers and resistances must be at least that long.
		/// </summary>
		private void WriteAirwayFile(string fileName, int[] sortedAirways, int[] startJunctions, int[] endJunctions, int[] baseStartJunctions, int[] baseEndJunctions, int[] baseAirwayIndexes, int[] baseFlowDirections, int[] types, int[] numbers, double[] resistances)
		{
			int airwayCount = startJunctions.Length;
			StreamWriter streamWriter = new StreamWriter(fileName);
			string separator = "   ";

			streamWriter.WriteLine("AirwaysSortedByRQ   " + sortedAirways.Length);
			for (int index = 0; index < sortedAirways.Length; index++)
			{
				streamWriter.WriteLine("AirwaysSortedByRQ   " + index + separator + (index + 1) + separator + sortedAirways[index]);
			}

			streamWriter.WriteLine("AirwaysStartJunction   " + airwayCount);
			for (int index = 0; index < airwayCount; index++)
			{
				streamWriter.WriteLine("AirwaysStartJunction   " + index + separator + (index + 1) + separator + startJunctions[index]);
			}

			streamWriter.WriteLine("AirwaysEndJunction   " + airwayCount);
			for (int index = 0; index < airwayCount; index++)
			{
				streamWriter.WriteLine("AirwaysEndJunction   " + index + separator + (index + 1) + separator + endJunctions[index]);
			}

			streamWriter.WriteLine("BaseStartJunctions   " + baseStartJunctions.Length);
			for (int index = 0; index < baseStartJunctions.Length; index++)
			{
				streamWriter.WriteLine("BaseStartJunctions   " + index + separator + (index + 1) + separator + baseStartJunctions[index]);
			}

			streamWriter.WriteLine("BaseEndJunctions   " + baseEndJunctions.Length);
			for (int index = 0; index < baseEndJunctions.Length; index++)
			{
				streamWriter.WriteLine("BaseEndJunctions   " + index + separator + (index + 1) + separator + baseEndJunctions[index]);
			}

			streamWriter.WriteLine("BaseAirways   AirwayIndex   " + baseAirwayIndexes.Length);
			for (int index = 0; index < baseAirwayIndexes.Length; index++)
			{
				streamWriter.WriteLine("BaseAirways   AirwayIndex   " + index + separator + (index + 1) + separator + baseAirwayIndexes[index]);
			}

			streamWriter.WriteLine("BaseAirways   FlowDirection   " + baseFlowDirections.Length);
			for (int index = 0; index < baseFlowDirections.Length; index++)
			{
				streamWriter.WriteLine("BaseAirways   FlowDirection   " + index + separator + (index + 1) + separator + baseFlowDirections[index]);
			}

			streamWriter.WriteLine("Airways   Type   " + airwayCount);
			for (int index = 0; index < airwayCount; index++)
			{
				streamWriter.WriteLine("Airways   Type   " + index + separator + (index + 1) + separator + types[index]);
			}

			streamWriter.WriteLine("Airways   Number   " + airwayCount);
			for (int index = 0; index < airwayCount; index++)
			{
				streamWriter.WriteLine("Airways   Number   " + index + separator + (index + 1) + separator + numbers[index]);
			}

			streamWriter.WriteLine("Airways   Resistance   " + airwayCount);
			for (int index = 0; index < airwayCount; index++)
			{
				double resistance = resistances[index];
				// F3 writes three decimals using the current culture's number format.
				streamWriter.WriteLine("Airways   Resistance   " + index + separator + (index + 1) + separator + resistance.ToString("F3"));
			}

			streamWriter.Close();
			Console.WriteLine("Done Writing " + fileName);
		}

		/// <summary>
		/// Copies airway and junction fields into caller-supplied arrays. Airway arrays need at
		/// least NumOfAirways slots and junction arrays at least NumOfJunctions. One loop covers
		/// both counts, and each block is guarded by its own bound.
		/// </summary>
		private void ExportAirwayArrays(ref int[] startJunctions, ref int[] endJunctions, ref int[] types, ref double[] resistances, ref double[] flowRates, ref int[] junctionNos, ref double[] temperatures)
		{
			for (int index = 0; index < Math.Max(NumOfAirways, NumOfJunctions); index++)
			{
				if (index < NumOfAirways)
				{
					startJunctions[index] = Airways[index].StartJunction;
					endJunctions[index] = Airways[index].EndJunction;
					types[index] = Airways[index].Type;
					resistances[index] = Airways[index].Resistance;
					flowRates[index] = Airways[index].FlowRate;
				}
				if (index < NumOfJunctions)
				{
					junctionNos[index] = Junctions[index].Number;
					temperatures[index] = Junctions[index].Temperature;
				}
			}
		}

		/// <summary>
		/// Inverse of ExportAirwayArrays, writing the same fields back from arrays with the same
		/// minimum lengths.
		/// </summary>
		private void ImportAirwayArrays(int[] startJunctions, int[] endJunctions, int[] types, double[] resistances, double[] flowRates, int[] junctionNos, double[] temperatures)
		{
			for (int index = 0; index < Math.Max(NumOfAirways, NumOfJunctions); index++)
			{
				if (index < NumOfAirways)
				{
					Airways[index].StartJunction = startJunctions[index];
					Airways[index].EndJunction = endJunctions[index];
					Airways[index].Type = types[index];
					Airways[index].Resistance = resistances[index];
					Airways[index].FlowRate = flowRates[index];
				}
				if (index < NumOfJunctions)
				{
					Junctions[index].Number = junctionNos[index];
					Junctions[index].Temperature = temperatures[index];
				}
			}
		}

		private void InitAirwayBuffers(ref int count, ref int[] startJunctions, ref int[] endJunctions, ref int[] baseAirways, ref int[] flowDirections, ref int[] types)
		{
		}

		private void BuildMeshList(ref int count, int iteration)
		{
			int startPosition = 0;
			int endPosition = 0;
			string text = null;
			try
			{
				// Keeps the old list so each new mesh can inherit the AccumulatedNVP of the mesh
				// at the same position. For example, new mesh 3 takes old Meshes[2].AccumulatedNVP
				// when at least three old meshes exist, and 0 otherwise.
				List<Mesh> queueForMeshes = Meshes;
				meshCount = 0;
				Meshes = new List<Mesh>();

				for (int index = 0; index < NumOfAirways; index++)
				{
					if (Airways[index].EndJunction < 0)
					{
						// Get ready to increment the global mesh count.
						double accumulatedNvp = 0.0;
						// A negative EndJunction marks an airway that starts a mesh. Flipping it
						// positive here means the mark must be set again before the next rebuild.
						Airways[index].EndJunction = -Airways[index].EndJunction;
						meshCount++;

						// Make sure we don't access queueForMeshes out of range!
						if (queueForMeshes.Count >= meshCount)
						{
							accumulatedNvp = queueForMeshes[meshCount - 1].AccumulatedNVP;
						}

						Mesh mesh = new Mesh();
						mesh.Number = meshCount;
						mesh.MeshListCount = 0;
						mesh.AccumulatedNVP = accumulatedNvp;
						Meshes.Add(mesh);

						// Each mesh starts with its marking airway in direction +1. It is then
						// extended by moving one endpoint at a time through the meshEntries and
						// junctionOfEntry tables.
						int queueStartJunction = Airways[index].StartJunction;
						int queueEndJunction = Airways[index].EndJunction;
						int airwayIndex = index;
						int flowDirection = 1;
						while (true)
						{
							// Update the airway count to one more for this mesh.
							Meshes[meshCount - 1].MeshListCount = Meshes[meshCount - 1].MeshListCount + 1;

							MeshEntry meshEntry = new MeshEntry();
							meshEntry.AirwayIndex = airwayIndex;
							meshEntry.FlowDirection = flowDirection;
							Meshes[meshCount - 1].MeshList.Add(meshEntry);

							// Finds the positions of both current endpoints in junctionNumbers. If
							// a junction is missing, its position stays at the value from the
							// previous step.
							for (int junction = 0; junction < NumOfJunctions; junction++)
							{
								int junctionNumber = junctionNumbers[junction];
								if (queueStartJunction == junctionNumber)
								{
									startPosition = junction;
								}
								if (queueEndJunction == junctionNumber)
								{
									endPosition = junction;
								}
							}

							// The endpoint at the lower position is moved. The start side keeps
							// the stored direction, while the end side negates it.
							if (startPosition < endPosition)
							{
								MeshEntry startEntry = meshEntries[startPosition];
								airwayIndex = Math.Abs(startEntry.AirwayIndex);
								flowDirection = startEntry.FlowDirection;
								queueStartJunction = junctionOfEntry[startPosition];
							}
							else
							{
								// Equal positions mean both endpoints have reached the same
								// junction, so the mesh loop is closed.
								if (startPosition <= endPosition)
								{
									break;
								}
								MeshEntry endEntry = meshEntries[endPosition];
								airwayIndex = Math.Abs(endEntry.AirwayIndex);
								flowDirection = -endEntry.FlowDirection;
								queueEndJunction = junctionOfEntry[endPosition];
							}
						}
					}
				}

				// Phases other than these three leave text null, which concatenates as an empty
				// string in the queued message.
				if (phase == MFirePhase.MFire1A)
				{
					text = "1a";
				}
				else if (phase == MFirePhase.MFire2)
				{
					text = "2";
				}
				else if (phase == MFirePhase.MFire1B)
				{
					text = "1b";
				}

				CQueue.QueueMsg("MESHHEADER", TimeAfterEvent + ",'" + text + "'," + iteration + "," +
				                              Meshes.Count + "," + (-1));
			}
			catch (Exception)
			{
				CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n CRITICAL PROBLEM IN MF_MSLIST. \r\n", true);
				throw;
			}
		}

		private void CalculateFanPressureAtFlow(int fanIndex, double flowRate, ref double pressure, double temperature, bool bArmflang)
		{
			// The slope is forced to this fixed value on every call, whichever branch computes the
			// pressure.
			Fans[fanIndex].PressureSlope = 1E-07;
			double fanPressure;
			// Flows outside the fitted range are clamped to the nearest bound, and the clamped
			// value is reported through COutput.
			if (flowRate > PolynomialFit.UpperBound)
			{
				fanPressure = Fans[fanIndex].FanRegression.Evaluate(PolynomialFit.UpperBound);
				string str = "\r\n The input flow rate of " + flowRate.ToString(" #.0000000E+00") + " is beyond the Y intercept of the fan curve for fan in airway " + Fans[fanIndex].AirwayNo + " reverting to the value of ";
				string output = str + fanPressure.ToString(" #.0000000E+00") + " \r\n";
				COutput.OutMsg(output);
			}
			else if (flowRate < PolynomialFit.LowerBound)
			{
				fanPressure = Fans[fanIndex].FanRegression.Evaluate(PolynomialFit.LowerBound);
				// A non-positive pressure at the lower bound falls back to the first FlowPoints
				// entry.
				if (fanPressure <= 0.0)
				{
					fanPressure = Fans[fanIndex].FlowPoints[0];
					string str = "\r\n The input flow rate of " + flowRate.ToString(" #.0000000E+00") + " is beyond the fan curve for fan in airway " + Fans[fanIndex].AirwayNo + " reverting to the first input value of ";
					string output = str + fanPressure.ToString(" #.0000000E+00") + " please check this fan data \r\n";
					COutput.OutMsg(output);
				}
				else
				{
					string str = "\r\n The input flow rate of " + flowRate.ToString(" #.0000000E+00") + " is beyond the drop of the fan curve for fan in airway " + Fans[fanIndex].AirwayNo + " reverting to the value of ";
					string output = str + fanPressure.ToString(" #.0000000E+00") + " \r\n";
					COutput.OutMsg(output);
				}
			}
			else
			{
				fanPressure = Fans[fanIndex].FanRegression.Evaluate(flowRate);
			}
			pressure = fanPressure;
			if (!bArmflang)
			{
				// Density correction using Rankine temperatures (°F + 460). For example, with
				// ReferenceTemperature 70, temperature 100 and pressure 5.0, the result is 530*5.0/560 ≈
				// 4.73. This is skipped when bArmflang is set.
				pressure = (ReferenceTemperature + 460.0) * fanPressure / (temperature + 460.0);
			}
			int armFlag;
			if (bArmflang)
			{
				armFlag = 1;
			}
			else
			{
				armFlag = 0;
			}
			// Queues flow, pressure and temperature in output units with code -5, tagging the
			// result as a curve evaluation. The last field records whether the density correction
			// was skipped.
			CQueue.QueueMsg("FANCALCS", TimeAfterEvent.ToString() + "," + Fans[fanIndex].AirwayNo.ToString() + "," + ConvertUnits(ConversionType.Airflow, flowRate, OutputUnits) + "," + ConvertUnits(ConversionType.Pressure, pressure, OutputUnits) + "," + ConvertUnits(ConversionType.Temperature, temperature, OutputUnits) + "," + (-5).ToString() + "," + (-1).ToString() + "," + armFlag.ToString());
		}

		/// <summary>
		/// Uses the fan's first FlowPoints entry as the pressure, ignoring flowRate except when
		/// reporting it. It applies the same slope, temperature correction and FANCALCS message as
		/// the curve version, but with code -6.
		/// </summary>
		private void CalculateFanFirstPoint(int fanIndex, double flowRate, ref double pressure, double temperature, bool bArmflang)
		{
			pressure = Fans[fanIndex].FlowPoints[0];
			Fans[fanIndex].PressureSlope = 1E-07;
			if (!bArmflang)
			{
				pressure = (ReferenceTemperature + 460.0) * pressure / (temperature + 460.0);
			}
			int armFlag;
			if (bArmflang)
			{
				armFlag = 1;
			}
			else
			{
				armFlag = 0;
			}
			CQueue.QueueMsg("FANCALCS", TimeAfterEvent.ToString() + "," + Fans[fanIndex].AirwayNo.ToString() + "," + ConvertUnits(ConversionType.Airflow, flowRate, OutputUnits) + "," + ConvertUnits(ConversionType.Pressure, pressure, OutputUnits) + "," + ConvertUnits(ConversionType.Temperature, temperature, OutputUnits) + "," + (-6).ToString() + "," + (-1).ToString() + "," + armFlag.ToString());
		}

		/// <summary>
		/// Recomputes each mesh's AccumulatedNVP as minus the direction-signed sum of its airways'
		/// Nvp divided by 5.2. totalNvp holds the summed absolute change. For example, with a
		/// previous value of 1.0 and a sum of 10.4, the new value is -2.0 and the mesh adds 3.0 to
		/// totalNvp.
		/// </summary>
		private void ComputeTotalNvp()
		{
			try
			{
                totalNvp = 0;
                for (int index1 = 0; index1 < meshCount; index1++)
                {
                    double previousNvp = Meshes[index1].AccumulatedNVP;
                    double pressureSum = 0.0;
                    for (int index2 = 0; index2 < Meshes[index1].MeshListCount; index2++)
                    {
                        // Entry indexes may be stored signed, so the absolute value is used to
                        // reach the airway.
                        int index3 = Math.Abs(Meshes[index1].MeshList[index2].AirwayIndex);
                        int flowDirection = Meshes[index1].MeshList[index2].FlowDirection;
                        pressureSum = (Airways[index3].Nvp * flowDirection) + pressureSum;
                    }

                    Meshes[index1].AccumulatedNVP = pressureSum * -1.0 / 5.2;
                    totalNvp = Module1.Abs(previousNvp - Meshes[index1].AccumulatedNVP) + totalNvp;
                }
            }
			catch (Exception)
			{
                CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n CRITICAL PROBLEM IN MF_NVP2. \r\n", true);
                throw;
            }
		}
	}
}
