/*
 * Applies timed simulation events to the ventilation network held by MFireConfig, and sets the
 * static defaults used by every instance. ApplyEvent casts each event to its concrete type by
 * EventType. It then edits the shared Airways, Fans and Fires collections and their NumOfFans and
 * NumOfFires counters, along with the time-step and report-interval settings. Detailed console
 * reports and the fanSetChanged flag are produced only when the instance is in the MFire2 phase.
 * Dispose releases the held collections through ReleaseCollections.
 */
namespace MELVANIA
{
  using System;

  public partial class MFireConfig : IDisposable {
    /// <summary>
    /// Runs once before first use of the type and sets static limits and defaults shared by all
    /// instances.
    /// </summary>
    static MFireConfig() {
      ny = 99999;
      nx = 99999;
      nv = 40;
      nu = 30;
      maxAirflowIterations = 2000;
      nt = 4000;
      // Derived from nt by a left shift of two bits, so 4000 << 2 gives 16000.
      nw = nt << 2;
      nz = false;
      oa = new SimulationState();
      ob = false;
    }
    /// <summary>
    /// Dispatches on EventType minus one, so event type 1 lands in case 0 and type 7 in case 6; any
    /// other type falls through the switch unchanged. Airway events locate their target with
    /// FindAirwayIndex and return early, with only a message, when it gives -1.
    /// </summary>
    internal void ApplyEvent(MELVANIA.Events.SimulationEvent simEvent) {
      // Cases 0 to 3 change airways, fans and fires; cases 4 to 6 change run settings.
      switch (simEvent.EventType - 1) {
        case 0: {
          MELVANIA.Events.AirwayEvents.AirwayNormalEvent normalEvent = ((MELVANIA.Events.AirwayEvents.AirwayNormalEvent) (simEvent));
          int normalIndex = this.FindAirwayIndex(normalEvent.AirwayNo);
          if ((normalIndex == -1)) {
            COutput.OutMsg("\r\n\r\n * ATTENTION *  AIRWAY " 
                  + normalEvent.AirwayNo 
                  + " NOT FOUND, DATA IGNORED.");
            return;
          }
          // Turns the airway back into an ordinary branch: its standard resistance is replaced and
          // its working resistance is rescaled for temperature.
          this.Airways[normalIndex].StandardResistance = normalEvent.StandardResistance;
          // Adding 460 converts degrees Fahrenheit to Rankine. For example, an airway at 100 F and
          // a reference of 60 F give 560²/520² ≈ 1.16, so resistance rises by about 16 percent.
          double airwayTemperature = (this.Airways[normalIndex].Temperature + 460);
          double airwayTemperatureSquared = Module1.Power(airwayTemperature, 2);
          double absoluteReferenceTemperature = (this.ReferenceTemperature + 460);
          double referenceTemperatureSquared = Module1.Power(absoluteReferenceTemperature, 2);
          this.Airways[normalIndex].Resistance = this.Airways[normalIndex].StandardResistance * airwayTemperatureSquared / referenceTemperatureSquared;
          // Type 0 marks the branch as non-fan, which is why any fan entry on this airway is
          // dropped next.
          this.Airways[normalIndex].Type = 0;
          // Only the first fan entry that matches is removed. The loop breaks right after
          // RemoveAt, so the shifted indices are never revisited, and NumOfFans is decremented to
          // stay in step with the Fans list.
          for (int fanIndex = 0; fanIndex < this.NumOfFans; fanIndex++) {
            if ((this.Fans[fanIndex].AirwayNo == normalEvent.AirwayNo)) {
              this.Fans.RemoveAt(fanIndex);
              if ((this.phase == MFirePhase.MFire2)) {
                // Sets the flag that tells later MFire2 processing the set of fans has changed.
                this.fanSetChanged = 1;
              }
              this.NumOfFans = (this.NumOfFans - 1);
              break;
            }
          }
          if ((this.phase == MFirePhase.MFire2)) {
            COutput.OutMsg("\r\n\r\n * ATTENTION *  AIRWAY " 
                  + this.AlignRight(this.Airways[normalIndex].Number.ToString("0"), 4) 
                  + " BECAME AN ORDINARY AIRWAY WITH\r\n");
            double resistance = this.ConvertUnits(ConversionType.Resistance, this.Airways[normalIndex].StandardResistance, this.OutputUnits);
            COutput.OutMsg(" R =" 
                  + this.AlignRight(resistance.ToString(".000"), 9) 
                  + " AT" 
                  + this.AlignRight(simEvent.TS.ToString(".0"), 6) 
                  + " MIN. AFTER EVENT.");
          }
          break;
        }
        case 1: {
          // Builds or updates a fan on the airway. One data point makes a fixed-pressure fan; two
          // or more make a curve fan kept in the Fans list.
          MELVANIA.Events.AirwayEvents.FanEvent fanEvent = ((MELVANIA.Events.AirwayEvents.FanEvent) (simEvent));
          int fanAirwayIndex = this.FindAirwayIndex(fanEvent.AirwayNo);
          if ((fanAirwayIndex == -1)) {
            COutput.OutMsg("\r\n\r\n * ATTENTION *  AIRWAY " 
                  + fanEvent.AirwayNo 
                  + " NOT FOUND, DATA IGNORED.)\r\n");
            return;
          }
          // Scratch buffers sized to the 40-point maximum for a fan curve.
          double[] airFlows = new double[40];
          double[] pressures = new double[40];
          // Index of the fan echoed in the MFire2 report. It is left at 0 outside MFire2, where no
          // report is printed.
          int reportFanIndex = 0;
          int pointCount = fanEvent.Count;
          if ((pointCount <= 0)) {
            COutput.OutMsg("* WARNING *  INVALID NUMBER OF DATA POINTS FOR A FAN CURVE,\r\n");
            COutput.OutMsg("WHICH IN THE TIME TABLE IS 1 TO " + 40.ToString() + ".\r\n");
            return;
          }
          // Fixed-pressure case: any existing curve entry for this airway is removed, the airway
          // is marked as a fan, and the single pressure value is stored in Resistance. The method
          // then returns without a report table.
          if ((pointCount == 1)) {
            double fixedPressure = fanEvent.Data[0].PressureData;
            for (int fanIndex = 0; fanIndex < this.NumOfFans; fanIndex++) {
              if ((this.Fans[fanIndex].AirwayNo == fanEvent.AirwayNo)) {
                this.Fans.RemoveAt(fanIndex);
                this.NumOfFans = (this.NumOfFans - 1);
                break;
              }
            }
            this.Airways[fanAirwayIndex].Type = AirwayType.Fan;
            this.Airways[fanAirwayIndex].Resistance = fixedPressure;
            if ((this.phase == MFirePhase.MFire2)) {
              COutput.OutMsg("\r\n * ATTENTION *  AIRWAY " 
                    + fanEvent.AirwayNo 
                    + " BECAME A FAN BRANCH WITH PRESSURE\r\n");
            }
            return;
          }
          // More than 40 points draws a warning, and the count is then reset to 5, so only the
          // first five points are copied.
          if ((pointCount > 40)) {
            COutput.OutMsg("* WARNING *  INVALID NUMBER OF DATA POINTS FOR A FAN CURVE\r\n");
            COutput.OutMsg("WHICH IN TIME TABLE IS 1 TO " + 40.ToString() + ".\r\n");
            pointCount = 5;
          }
          for (int pointIndex = 0; pointIndex < pointCount; pointIndex++) {
            // Airflow values go into CurveCoefficients and pressures into FlowPoints. The report
            // below reads them back the same way.
            airFlows[pointIndex] = fanEvent.Data[pointIndex].AirFlowData;
            pressures[pointIndex] = fanEvent.Data[pointIndex].PressureData;
          }
          // An existing fan on this airway has its curve points overwritten in place; otherwise a
          // new Fan is appended after the capacity check.
          bool fanUpdated = false;
          for (int fanIndex = 0; fanIndex < this.NumOfFans; fanIndex++) {
            if ((this.Fans[fanIndex].AirwayNo == this.Airways[fanAirwayIndex].Number)) {
              this.Fans[fanIndex].DataCount = pointCount;
              for (int pointIndex = 0; pointIndex < pointCount; pointIndex++) {
                this.Fans[fanIndex].CurveCoefficients[pointIndex] = airFlows[pointIndex];
                this.Fans[fanIndex].FlowPoints[pointIndex] = pressures[pointIndex];
              }
              if ((this.phase == MFirePhase.MFire2)) {
                reportFanIndex = fanIndex;
              }
              fanUpdated = true;
              break;
            }
          }
          if (!fanUpdated) {
            // In MFire2, adding the first fan to an empty set flags a change in the fan set.
            if (((this.phase == MFirePhase.MFire2) 
                  && (this.NumOfFans == 0))) {
              this.fanSetChanged = 1;
            }
            this.NumOfFans = (this.NumOfFans + 1);
            // The count is raised before the check, so a 31st fan is rejected. The counter is
            // restored, the airway falls back to a fixed-pressure fan using the first pressure
            // point, and break skips the report.
            if ((this.NumOfFans > 30)) {
              if ((this.phase == MFirePhase.MFire2)) {
                COutput.OutMsg("* WARNING *  NUMBER OF FANS BECAME EXCESSIVE (MORE THAN " 
                      + 30.ToString() 
                      + "), FAN IN\r\n" 
                      + "BRANCH " 
                      + this.Airways[fanAirwayIndex].Number 
                      + " IS TAKEN AS FIXED-P FAN OF " 
                      + string.Format("{0:0000.000}", pressures[0]) 
                      + " IN.W.G.\r\n");
              }
              this.NumOfFans = (this.NumOfFans - 1);
              this.Airways[fanAirwayIndex].Type = AirwayType.Fan;
              this.Airways[fanAirwayIndex].Resistance = pressures[0];
              break;
            }
            // Allocates the fixed-size work arrays that the new fan's fitting data uses. Only the
            // first five rows of CovarianceMatrix are created, and only their first four entries
            // are zeroed.
            Fan newFan = new Fan();
            newFan.CurveCoefficients = new double[40];
            newFan.FlowPoints = new double[40];
            newFan.PressureCoefficients = new double[120];
            newFan.CovarianceMatrix = new double[40][];
            for (int row = 0; row < 5; row++) {
              newFan.CovarianceMatrix[row] = new double[39];
              for (int column = 0; column < 4; column++) {
                newFan.CovarianceMatrix[row][column] = 0;
              }
            }
            newFan.FlowSamples = new double[40];
            newFan.PressureSamples = new double[40];
            newFan.Residuals = new double[40];
            newFan.FittedPressures = new double[40];
            newFan.FittedFlows = new double[40];
            // The new fan is appended, so it sits at index NumOfFans - 1 because the counter was
            // already raised.
            this.Fans.Add(newFan);
            this.Airways[fanAirwayIndex].Type = AirwayType.Fan;
            this.Fans[(this.NumOfFans - 1)].AirwayNo = this.Airways[fanAirwayIndex].Number;
            this.Fans[(this.NumOfFans - 1)].DataCount = pointCount;
            if ((this.phase == MFirePhase.MFire2)) {
              // In MFire2 the new fan also gets degree 0 and FittingOrder set to the airway's
              // index, not its number.
              this.Fans[(this.NumOfFans - 1)].PolynomialDegree = 0;
              this.Fans[(this.NumOfFans - 1)].FittingOrder = fanAirwayIndex;
            }
            for (int pointIndex = 0; pointIndex < pointCount; pointIndex++) {
              // Each point is passed to AddData and also copied into the two point arrays the
              // report reads.
              this.Fans[(this.NumOfFans - 1)].AddData(airFlows[pointIndex], pressures[pointIndex]);
              this.Fans[(this.NumOfFans - 1)].CurveCoefficients[pointIndex] = airFlows[pointIndex];
              this.Fans[(this.NumOfFans - 1)].FlowPoints[pointIndex] = pressures[pointIndex];
            }
            if ((this.phase == MFirePhase.MFire2)) {
              this.fanSetChanged = 1;
              reportFanIndex = (this.NumOfFans - 1);
            }
          }
          // Prints one header pair per data point, then one flow/pressure pair per point,
          // converted to the output units.
          if ((this.phase == MFirePhase.MFire2)) {
            COutput.OutMsg("\r\n\r\n * ATTENTION *  THE FOLLOWING CHARACTERISTICS FOR FAN " 
                  + fanEvent.AirwayNo 
                  + "\r\n" 
                  + " ACTIVATED AT " 
                  + this.AlignRight(simEvent.TS.ToString(".00"), 7) 
                  + " MIN. AFTER EVENT.\r\n" 
                  + "  Q/1000   PF");
            for (int column = 1; column < pointCount; column++) {
              COutput.OutMsg("    Q/1000   PF");
            }
            COutput.OutMsg("\r\n");
            for (int pointIndex = 0; pointIndex < pointCount; pointIndex++) {
              double pressure = this.ConvertUnits(ConversionType.Pressure, this.Fans[reportFanIndex].FlowPoints[pointIndex], this.OutputUnits);
              double airFlow = this.ConvertUnits(ConversionType.Airflow, this.Fans[reportFanIndex].CurveCoefficients[pointIndex], this.OutputUnits);
              COutput.OutMsg(this.AlignRight(airFlow.ToString("0"), 7) 
                    + "." 
                    + this.AlignRight(pressure.ToString(".00"), 7));
            }
          }
          break;
        }
        case 2: {
          // Adds a fire source to an airway, or updates the existing one, then prints advisories
          // and parameters in MFire2.
          MELVANIA.Events.AirwayEvents.FireSourceEvent fireEvent = ((MELVANIA.Events.AirwayEvents.FireSourceEvent) (simEvent));
          int fireAirwayIndex = this.FindAirwayIndex(fireEvent.AirwayNo);
          if ((fireAirwayIndex == -1)) {
            COutput.OutMsg("\r\n * ATTENTION *  AIRWAY " 
                  + fireEvent.AirwayNo 
                  + " NOT FOUND, DATA IGNORED.\r\n");
            return;
          }
          int reportFireIndex = 0;
          bool isNewFire = true;
          double contamFlowRate = fireEvent.ContamFlowRate;
          double contamConcentration = fireEvent.ContamConcentration;
          double heatInput = fireEvent.HeatInput;
          double o2ConcLeavingFire = fireEvent.O2ConcLeavingFire;
          double contamPerCuFtO2 = fireEvent.ContamPerCuFtO2;
          double heatPerCuFtO2 = fireEvent.HeatPerCuFtO2;
          double standardAirFlow = fireEvent.StandardAirFlow;
          double transitionTime = fireEvent.TransitionTime;
          // In MFire2 and MFire1B the transition time is kept at or above 1E-05, so a zero or
          // negative value becomes 1E-05.
          if (((this.phase == MFirePhase.MFire2) 
                || (this.phase == MFirePhase.MFire1B))) {
            if ((transitionTime < 1E-05)) {
              transitionTime = 1E-05;
            }
          }
          // The loop does not break, so every fire entry on this airway is updated, and
          // reportFireIndex ends at the last match.
          for (int fireIndex = 0; fireIndex < this.NumOfFires; fireIndex++) {
            if ((this.Fires[fireIndex].AirwayNo == fireEvent.AirwayNo)) {
              this.Fires[fireIndex].ContamFlowRate = contamFlowRate;
              this.Fires[fireIndex].ContamConcentration = contamConcentration;
              this.Fires[fireIndex].HeatInput = heatInput;
              this.Fires[fireIndex].O2ConcLeavingFire = o2ConcLeavingFire;
              this.Fires[fireIndex].ContamPerCuFtO2 = contamPerCuFtO2;
              this.Fires[fireIndex].HeatPerCuFtO2 = heatPerCuFtO2;
              this.Fires[fireIndex].StandardAirFlow = standardAirFlow;
              this.Fires[fireIndex].TransitionTime = transitionTime;
              if ((this.phase == MFirePhase.MFire2)) {
                reportFireIndex = fireIndex;
              }
              isNewFire = false;
            }
          }
          if (!isNewFire) {
            if ((this.phase == MFirePhase.MFire2)) {
              COutput.OutMsg("\r\n * ATTENTION *  AIRWAY " 
                    + this.Airways[fireAirwayIndex].Number 
                    + " ALREADY CONTAINS A FIRE SOURCE\r\n" 
                    + " EXISTING FIRE SOURCE UPDATED WITH NEW PARAMETERS\r\n");
              CLogger.LogMsg(LogSeverityLevel.WARNING, "Airway " 
                    + this.Airways[fireAirwayIndex].Number 
                    + " already has a fire defined");
            }
          }
          else {
            // The counter is raised before the limit test; a 31st fire restores the count and is
            // ignored, with break skipping all output.
            this.NumOfFires = (this.NumOfFires + 1);
            if ((this.NumOfFires > 30)) {
              this.NumOfFires = (this.NumOfFires - 1);
              if ((this.phase == MFirePhase.MFire2)) {
                COutput.OutMsg("* WARNING *  NUMBER OF FIRE SOURCES BECAME EXCESSIVE.  SPECIFIED\r\n");
                COutput.OutMsg("CONDITION CHANGE IN TIME TABLE IGNORED.\r\n");
              }
              break;
            }
            Fire newFire = new Fire();
            newFire.AirwayNo = fireEvent.AirwayNo;
            newFire.ContamFlowRate = contamFlowRate;
            newFire.ContamConcentration = contamConcentration;
            newFire.HeatInput = heatInput;
            newFire.O2ConcLeavingFire = o2ConcLeavingFire;
            newFire.ContamPerCuFtO2 = contamPerCuFtO2;
            newFire.HeatPerCuFtO2 = heatPerCuFtO2;
            newFire.StandardAirFlow = standardAirFlow;
            newFire.TransitionTime = transitionTime;
            // Insert at NumOfFires - 1 places the fire right after the live entries, which are the
            // first NumOfFires items of Fires.
            this.Fires.Insert(this.NumOfFires - 1, newFire);
            if ((this.phase == MFirePhase.MFire2)) {
              reportFireIndex = (this.NumOfFires - 1);
            }
          }
          if ((this.phase == MFirePhase.MFire2)) {
            // In MFire2 the burning airway's Type is set to AirwayType.Junction.
            this.Airways[fireAirwayIndex].Type = AirwayType.Junction;
          }
          for (int airwayIndex = 0; airwayIndex < this.NumOfAirways; airwayIndex++) {
            // Warns in MFire2 when the burning airway is longer than 30 in its stored length
            // units, advising a split so the fire sits in a short branch.
            if ((((this.Airways[airwayIndex].Number == fireEvent.AirwayNo) 
                      && (this.Airways[airwayIndex].Length > 30)) 
                      && (this.phase == MFirePhase.MFire2))) {
              EngineeringUnits units = this.OutputUnits;
              if ((units == EngineeringUnits.English)) {
                double length = this.ConvertUnits(ConversionType.Length, this.Airways[airwayIndex].Length, this.OutputUnits);
                COutput.OutMsg("\r\n\r\n * ATTENTION *  AIRWAY" 
                      + this.AlignRight(this.Airways[airwayIndex].Number.ToString("0"), 5) 
                      + " OF LENGTH " 
                      + this.AlignRight((length.ToString("0") + "."), 8) 
                      + " FT CONTAINS A\r\n" 
                      + " HEAT/CONTAMINANT SOURCE AT" 
                      + this.AlignRight(fireEvent.TS.ToString(".00"), 7) 
                      + " MIN. AFTER EVENT.\r\n" 
                      + " IT IS ADVISED TO DIVIDE THE AIRWAY INTO TWO AND LOCATE THE\r\n" 
                      + " FIRE SOURCE IN THE ONE SHORTER THAN 30 FT.");
              }
              else {
                // Metric output converts the 30-unit limit with the same conversion as the length,
                // so both numbers in the message are in metres.
                double lengthLimit = this.ConvertUnits(ConversionType.Length, 30, units);
                double length = this.ConvertUnits(ConversionType.Length, this.Airways[airwayIndex].Length, this.OutputUnits);
                COutput.OutMsg("\r\n\r\n * ATTENTION *  AIRWAY" 
                      + this.AlignRight(this.Airways[airwayIndex].Number.ToString("0"), 5) 
                      + " OF LENGTH " 
                      + this.AlignRight((length.ToString("0") + "."), 8) 
                      + " M CONTAINS A\r\n" 
                      + " HEAT/CONTAMINANT SOURCE AT" 
                      + this.AlignRight(fireEvent.TS.ToString(".00"), 7) 
                      + " MIN. AFTER EVENT.\r\n" 
                      + " IT IS ADVISED TO DIVIDE THE AIRWAY INTO TWO AND LOCATE THE\r\n" 
                      + " FIRE SOURCE IN THE ONE SHORTER THAN " 
                      + this.AlignRight(lengthLimit.ToString("0.00"), 1) 
                      + " M.");
              }
            }
          }
          // Prints the fire's leading time and its parameters, each converted to the output units.
          // The values come from the entry chosen by reportFireIndex.
          if ((this.phase == MFirePhase.MFire2)) {
            COutput.OutMsg("\r\n\r\n * ATTENTION *  BRANCH" 
                  + this.AlignRight(fireEvent.AirwayNo.ToString("0"), 5) 
                  + " CAUGHT IN FIRE AT" 
                  + this.AlignRight(fireEvent.TS.ToString(".00"), 7) 
                  + " MIN.\r\n");
            COutput.OutMsg(" LEADING TIME: " 
                  + this.AlignRight(this.Fires[reportFireIndex].TransitionTime.ToString(".0"), 5) 
                  + "  PARAMETERS AS FOLLOWS:\r\n\r\n");
            COutput.OutMsg("      FIXED-HEAT-INPUT       OXYGEN-RICH       FUEL-RICH\r\n");
            COutput.OutMsg(" FLOWRATE    CONC.    HEAT       (%)      FUME P O2  HEAT PO2    REF. Q\r\n\r\n");
            double referenceFlow = this.ConvertUnits(ConversionType.Airflow, this.Fires[reportFireIndex].StandardAirFlow, this.OutputUnits);
            double heatPerO2 = this.ConvertUnits(ConversionType.HeatPerCuFtO2, this.Fires[reportFireIndex].HeatPerCuFtO2, this.OutputUnits);
            double fumePerO2 = this.ConvertUnits(ConversionType.ContamPerCuFtO2, this.Fires[reportFireIndex].ContamPerCuFtO2, this.OutputUnits);
            double oxygenConcentration = this.ConvertUnits(ConversionType.Concentration, this.Fires[reportFireIndex].O2ConcLeavingFire, this.OutputUnits);
            double heat = this.ConvertUnits(ConversionType.HeatInput, this.Fires[reportFireIndex].HeatInput, this.OutputUnits);
            double concentration = this.ConvertUnits(ConversionType.Concentration, this.Fires[reportFireIndex].ContamConcentration, this.OutputUnits);
            double flowRate = this.ConvertUnits(ConversionType.Airflow, this.Fires[reportFireIndex].ContamFlowRate, this.OutputUnits);
            COutput.OutMsg(" " 
                  + this.AlignRight((flowRate.ToString("0.") + "."), 8) 
                  + " " 
                  + this.AlignRight(concentration.ToString(".00"), 8) 
                  + "  " 
                  + this.AlignRight(heat.ToString(".000E+00"), 8) 
                  + " " 
                  + this.AlignRight(oxygenConcentration.ToString(".00"), 7) 
                  + "      " 
                  + this.AlignRight(fumePerO2.ToString(".00"), 7) 
                  + "   " 
                  + this.AlignRight(heatPerO2.ToString(".00"), 7) 
                  + "   " 
                  + this.AlignRight((referenceFlow.ToString("0.") + "."), 9));
          }
          break;
        }
        case 3: {
          // Clears the first fire found on the airway. Nothing happens if the airway has no fire.
          MELVANIA.Events.AirwayEvents.ClearFireEvent clearEvent = ((MELVANIA.Events.AirwayEvents.ClearFireEvent) (simEvent));
          int clearAirwayIndex = this.FindAirwayIndex(clearEvent.AirwayNo);
          if ((clearAirwayIndex == -1)) {
            COutput.OutMsg("\r\n * ATTENTION *  AIRWAY " 
                  + clearEvent.AirwayNo 
                  + " NOT FOUND, DATA IGNORED.  (CDCH)\r\n");
            return;
          }
          for (int fireIndex = 0; fireIndex < this.NumOfFires; fireIndex++) {
            if ((this.Fires[fireIndex].AirwayNo == clearEvent.AirwayNo)) {
              // Copies each later fire's fields down one slot and then lowers NumOfFires. The list
              // itself keeps its length, so only the first NumOfFires entries count as live.
              for (int shiftIndex = fireIndex; shiftIndex < (this.NumOfFires - 1); shiftIndex++) {
                this.Fires[shiftIndex].AirwayNo = this.Fires[(shiftIndex + 1)].AirwayNo;
                this.Fires[shiftIndex].ContamFlowRate = this.Fires[(shiftIndex + 1)].ContamFlowRate;
                this.Fires[shiftIndex].ContamConcentration = this.Fires[(shiftIndex + 1)].ContamConcentration;
                this.Fires[shiftIndex].HeatInput = this.Fires[(shiftIndex + 1)].HeatInput;
                this.Fires[shiftIndex].O2ConcLeavingFire = this.Fires[(shiftIndex + 1)].O2ConcLeavingFire;
                this.Fires[shiftIndex].ContamPerCuFtO2 = this.Fires[(shiftIndex + 1)].ContamPerCuFtO2;
                this.Fires[shiftIndex].HeatPerCuFtO2 = this.Fires[(shiftIndex + 1)].HeatPerCuFtO2;
                this.Fires[shiftIndex].StandardAirFlow = this.Fires[(shiftIndex + 1)].StandardAirFlow;
                this.Fires[shiftIndex].TransitionTime = this.Fires[(shiftIndex + 1)].TransitionTime;
              }
              this.NumOfFires = (this.NumOfFires - 1);
              // Type 0 returns the airway to ordinary status once its fire is removed.
              this.Airways[clearAirwayIndex].Type = 0;
              if ((this.phase == MFirePhase.MFire2)) {
                COutput.OutMsg("\r\n * ATTENTION *  FIRE " 
                      + clearEvent.AirwayNo 
                      + " CEESED AT " 
                      + string.Format("{0:0000.00}", clearEvent.TS) 
                      + " MIN.\r\n");
              }
              break;
            }
          }
          break;
        }
        case 4: {
          // Sets the simulation step. It is accepted only when above 0.001 and no larger than
          // TimeSpan × 60 minus TimeAfterEvent. For example, TimeSpan 2 and TimeAfterEvent 30
          // allow steps up to 90.
          double newTimeIncrement = ((MELVANIA.Events.SettingEvents.ChangeTimeIncrementEvent) (simEvent)).TimeIncrement;
          if (((newTimeIncrement > 0.001) 
                && (newTimeIncrement <= ((this.TimeSpan * 60) - this.TimeAfterEvent)))) {
            if ((this.phase == MFirePhase.MFire2)) {
              COutput.OutMsg(" * ATTENTION *  SIMULATION STEP WAS CHANGED FROM " 
                    + string.Format("{0:0000.00}", this.savedTimeIncrement) 
                    + " TO " 
                    + string.Format("{0:0000.00}", newTimeIncrement) 
                    + " AT " 
                    + string.Format("{0:0000.00}", simEvent.TS) 
                    + " MINS. AFTER EVENT.\r\n");
            }
            this.TimeIncrement = newTimeIncrement;
            // savedTimeIncrement keeps a copy of the accepted step. The next change message
            // reports it as the "from" value.
            this.savedTimeIncrement = newTimeIncrement;
          }
          else if ((this.phase == MFirePhase.MFire2)) {
            COutput.OutMsg("* WARNING *  INVALID SIMULATION STEP (" 
                  + string.Format("{0:0000.00}", newTimeIncrement) 
                  + ") IGNORED\r\n");
          }
          break;
        }
        case 5: {
          // A report interval below 1E-05, including zero or a negative value, is replaced by 1.
          // The result sets both the normal and the verbose report intervals.
          double reportInterval = ((MELVANIA.Events.SettingEvents.ChangeOutputTimeIntervalEvent) (simEvent)).TimeIntervalForReport;
          if ((reportInterval < 1E-05)) {
            reportInterval = 1;
          }
          this.TimeIntervalForReport = reportInterval;
          this.TimeIntervalForVerboseReport = reportInterval;
          break;
        }
        case 6:
          // Uses JunctionNo directly as an index into Airways and sets that entry's IsConverged to
          // true.
          this.Airways[((MELVANIA.Events.SettingEvents.ShowDetailedJunctionOutputEvent) (simEvent)).JunctionNo].IsConverged = true;
          break;
      }
    }
    /// <summary>
    /// Releases the collections only when called from Dispose(); a call with disposing false does
    /// nothing.
    /// </summary>
    protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
      if (disposing) {
        this.ReleaseCollections();
      }
    }
    /// <summary>
    /// Disposes through the virtual overload, then tells the garbage collector to skip finalization
    /// for this object.
    /// </summary>
    public void Dispose() {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
