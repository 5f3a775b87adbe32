/*
 * Converts every unit-bearing quantity held by the configuration from one engineering unit system
 * to another: reference and limit values, network averages, airways, junctions, fan curve points,
 * fires, and airway, fan and fire-source events. ChangeInputUnits converts to any requested system
 * by passing the target units to Convert. ConvertToImperial always targets Imperial, logs the
 * step, and passes the current InputUnits to Convert as the source system instead. Both methods
 * check InputUnits before converting, so calling either one again with the same target does
 * nothing. Both write the new system into InputUnits only after every value has been converted.
 * Both walk the same fields with the same conversion types, so a unit-bearing field added to one
 * method also belongs in the other.
 */
using System.Xml.Serialization;
using MELVANIA.Events.AirwayEvents;
using System;

namespace MELVANIA
{
    public partial class MFireConfig : IDisposable
    {

        /// <summary>
		/// Function to convert the input data to the given engineering units.</summary>
		/// <param name="oUnits" type="EngineeringUnits">
		/// The unit configuration the program is converting to (Imperial or Metric)</param>
		private void ChangeInputUnits(EngineeringUnits oUnits)
        {

            // InputUnits records which system the stored values are in, which keeps this from
            // converting twice. For example, with InputUnits Metric and oUnits Imperial every
            // value below is converted once and InputUnits becomes Imperial. A second call with
            // Imperial then fails this test and leaves all values untouched.
            if (InputUnits != oUnits)
            {

                // *** Convert MFireConfig parameters and the other objects in MFireConfig
                this.ReferenceTemperature = Convert(oUnits, ConversionType.Temperature,
                   this.ReferenceTemperature);
                // Each scalar is replaced in place by Convert's result for its quantity kind.
                // Temperatures, density, pressure, lengths, area, diffusivity, conductivity and
                // friction factor each use their own ConversionType, so the ConversionType must
                // match the physical quantity of the field.
                this.ReferenceDensity = Convert(oUnits, ConversionType.Density,
                   this.ReferenceDensity);
                this.StartJunctionTemperature = Convert(oUnits,
                   ConversionType.Temperature, this.StartJunctionTemperature);
                this.PressureDropWarningLimit = Convert(oUnits,
                   ConversionType.Pressure, this.PressureDropWarningLimit);
                this.TemperatureLimit = Convert(oUnits,
                   ConversionType.Temperature, this.TemperatureLimit);
                // The average perimeter is a length, so it uses the same Length conversion as
                // AverageLength. AverageCrossSection below is an area and uses the Area conversion
                // instead.
                this.AverageLength = Convert(oUnits, ConversionType.Length,
                   this.AverageLength);
                this.AveragePerimiter = Convert(oUnits,
                   ConversionType.Length, this.AveragePerimiter);
                this.AverageCrossSection = Convert(oUnits,
                   ConversionType.Area, this.AverageCrossSection);
                this.AverageDiffusivity = Convert(oUnits,
                   ConversionType.ThermalDiffusivity, this.AverageDiffusivity);
                this.AverageConductivity = Convert(oUnits,
                   ConversionType.ThermalConductivity, this.AverageConductivity);
                this.AverageFrictionFactor = Convert(oUnits,
                   ConversionType.FrictionFactor, this.AverageFrictionFactor);
                for (int az = 0; az < Airways.Count; az += 1)
                {

                    // For each airway, every dimensional property is read, converted and assigned
                    // back. Perimeter shares the Length conversion with Length. CH4 emission per
                    // airway and per surface area use separate conversion kinds.
                    Airway oAirway = Airways[az];
                    oAirway.Resistance = Convert(oUnits, ConversionType.Resistance,
                       oAirway.Resistance);
                    oAirway.FlowRate = Convert(oUnits, ConversionType.Airflow, oAirway.FlowRate);
                    oAirway.FrictionFactor = Convert(oUnits, ConversionType.FrictionFactor,
                       oAirway.FrictionFactor);
                    oAirway.Length = Convert(oUnits, ConversionType.Length, oAirway.Length);
                    oAirway.CrossSectionalArea = Convert(oUnits, ConversionType.Area,
                       oAirway.CrossSectionalArea);
                    oAirway.Perimeter = Convert(oUnits, ConversionType.Length,
                       oAirway.Perimeter);
                    oAirway.ThermalDefusivity = Convert(oUnits,
                       ConversionType.ThermalDiffusivity, oAirway.ThermalDefusivity);
                    oAirway.ThermalConductivity = Convert(oUnits,
                       ConversionType.ThermalConductivity, oAirway.ThermalConductivity);
                    oAirway.CH4EmissionRateAirway = Convert(oUnits,
                       ConversionType.CH4Production, oAirway.CH4EmissionRateAirway);
                    oAirway.CH4EmissionRateSurfArea = Convert(oUnits,
                       ConversionType.CH4EmissionRateSurfArea, oAirway.CH4EmissionRateSurfArea);
                    oAirway.RockTemperature = Convert(oUnits, ConversionType.Temperature,
                       oAirway.RockTemperature);

                }
                // Junctions carry two unit-bearing values: Temperature uses the Temperature
                // conversion, and Elevation uses the Length conversion.
                for (int az = 0; az < Junctions.Count; az += 1)
                {

                    Junction oJunction = Junctions[az];
                    oJunction.Temperature = Convert(oUnits, ConversionType.Temperature,
                       oJunction.Temperature);
                    oJunction.Elevation = Convert(oUnits, ConversionType.Length,
                       oJunction.Elevation);

                }
                // Fan curves are stored as lists of points, so the inner loop converts both the
                // airflow and the pressure of every point in each fan's Data. A fan with no points
                // is left as it is.
                for (int az = 0; az < Fans.Count; az += 1)
                {

                    Fan oFan = Fans[az];
                    for (int by = 0; by < oFan.Data.Count; by += 1)
                    {

                        FanDataPoint oFDP = oFan.Data[by];
                        oFDP.AirFlowData = Convert(oUnits,
                           ConversionType.Airflow, oFDP.AirFlowData);
                        oFDP.PressureData = Convert(oUnits,
                           ConversionType.Pressure, oFDP.PressureData);

                    }

                }
                // Both ContamFlowRate and StandardAirFlow are flow quantities and go through the
                // Airflow conversion. Heat input and the per-oxygen-volume values each have their
                // own conversion kind.
                for (int az = 0; az < Fires.Count; az += 1)
                {

                    Fire oFire = Fires[az];
                    oFire.ContamFlowRate = Convert(oUnits, ConversionType.Airflow,
                       oFire.ContamFlowRate);
                    oFire.HeatInput = Convert(oUnits, ConversionType.HeatInput,
                       oFire.HeatInput);
                    oFire.ContamPerCuFtO2 = Convert(oUnits, ConversionType.ContamPerCuFtO2,
                       oFire.ContamPerCuFtO2);
                    oFire.HeatPerCuFtO2 = Convert(oUnits, ConversionType.HeatPerCuFtO2,
                       oFire.HeatPerCuFtO2);
                    oFire.StandardAirFlow = Convert(oUnits, ConversionType.Airflow,
                       oFire.StandardAirFlow);

                }
                // With no airway normal events this block is skipped; otherwise only each event's
                // StandardResistance is converted, using the same Resistance kind as
                // Airway.Resistance.
                if (AirwayNormalEvents.Count > 0)
                {

                    for (int az = 0; az <= AirwayNormalEvents.Count - 1; az += 1)
                    {

                        AirwayNormalEvent oAWNE = AirwayNormalEvents[az];
                        oAWNE.StandardResistance = Convert(oUnits,
                           ConversionType.Resistance, oAWNE.StandardResistance);

                    }

                }
                // Fan events hold curve points like fans do. The inner loop is bounded by the
                // event's own Count rather than Data.Count, so every index below Count must exist
                // in Data.
                if (FanEvents.Count > 0)
                {

                    for (int az = 0; az <= FanEvents.Count - 1; az += 1)
                    {

                        FanEvent oFanEventAir = FanEvents[az];
                        for (int by = 0; by <= oFanEventAir.Count - 1; by += 1)
                        {

                            oFanEventAir.Data[by].AirFlowData = Convert(oUnits,
                               ConversionType.Airflow, oFanEventAir.Data[by].AirFlowData);
                            oFanEventAir.Data[by].PressureData = Convert(
                               oUnits, ConversionType.Pressure,
                               oFanEventAir.Data[by].PressureData);

                        }

                    }

                }
                // Fire source events hold the same five quantities as Fire and use the same
                // conversion kind for each, so fires and their events stay in one unit system.
                if (FireSourceEvents.Count > 0)
                {

                    for (int az = 0; az <= FireSourceEvents.Count - 1; az += 1)
                    {

                        FireSourceEvent oFSE = FireSourceEvents[az];
                        oFSE.ContamFlowRate = Convert(oUnits,
                           ConversionType.Airflow, oFSE.ContamFlowRate);
                        oFSE.HeatInput = Convert(oUnits, ConversionType.HeatInput,
                           oFSE.HeatInput);
                        oFSE.ContamPerCuFtO2 = Convert(oUnits,
                           ConversionType.ContamPerCuFtO2, oFSE.ContamPerCuFtO2);
                        oFSE.HeatPerCuFtO2 = Convert(oUnits,
                           ConversionType.HeatPerCuFtO2, oFSE.HeatPerCuFtO2);
                        oFSE.StandardAirFlow = Convert(oUnits,
                           ConversionType.Airflow, oFSE.StandardAirFlow);

                    }

                }
                // *** Mark input units as converted
                InputUnits = oUnits;

            }

        }

        /// <summary>
        /// Function to convert metric units to imperial units.</summary>
        private void ConvertToImperial()
        {

            // Only runs when the stored values are not already Imperial, so an Imperial
            // configuration is neither logged nor converted.
            if (InputUnits != EngineeringUnits.Imperial)
            {

                CLogger.LogMsg(LogSeverityLevel.INFO, "Converting metric units to imperial units");

                // *** Convert MFireConfig parameters and the other objects in MFireConfig
                this.ReferenceTemperature = Convert(ConversionType.Temperature, this.ReferenceTemperature, this.InputUnits);
                // Unlike ChangeInputUnits, each call here names the current InputUnits as the
                // source system and lets Convert produce the Imperial value. InputUnits must
                // therefore keep its old value until every field has been converted.
                this.ReferenceDensity = Convert(ConversionType.Density, this.ReferenceDensity, this.InputUnits);
                this.StartJunctionTemperature = Convert(ConversionType.Temperature, this.StartJunctionTemperature, this.InputUnits);
                this.PressureDropWarningLimit = Convert(ConversionType.Pressure, this.PressureDropWarningLimit, this.InputUnits);
                this.TemperatureLimit = Convert(ConversionType.Temperature, this.TemperatureLimit, this.InputUnits);
                this.AverageLength = Convert(ConversionType.Length, this.AverageLength, this.InputUnits);
                this.AveragePerimiter = Convert(ConversionType.Length, this.AveragePerimiter, this.InputUnits);
                this.AverageCrossSection = Convert(ConversionType.Area, this.AverageCrossSection, this.InputUnits);
                this.AverageDiffusivity = Convert(ConversionType.ThermalDiffusivity, this.AverageDiffusivity, this.InputUnits);
                this.AverageConductivity = Convert(ConversionType.ThermalConductivity, this.AverageConductivity, this.InputUnits);
                this.AverageFrictionFactor = Convert(ConversionType.FrictionFactor, this.AverageFrictionFactor, this.InputUnits);
                // Airways are converted field by field with the same conversion kinds that
                // ChangeInputUnits uses, so both paths give each field a matching treatment.
                for (int i = 0; i < this.Airways.Count; i += 1)
                {

                    Airway oAirway = Airways[i];
                    oAirway.Resistance = Convert(ConversionType.Resistance, oAirway.Resistance, this.InputUnits);
                    oAirway.FlowRate = Convert(ConversionType.Airflow, oAirway.FlowRate, this.InputUnits);
                    oAirway.FrictionFactor = Convert(ConversionType.FrictionFactor, oAirway.FrictionFactor, this.InputUnits);
                    oAirway.Length = Convert(ConversionType.Length, oAirway.Length, this.InputUnits);
                    oAirway.CrossSectionalArea = Convert(ConversionType.Area, oAirway.CrossSectionalArea, this.InputUnits);
                    oAirway.Perimeter = Convert(ConversionType.Length, oAirway.Perimeter, this.InputUnits);
                    oAirway.ThermalDefusivity = Convert(ConversionType.ThermalDiffusivity, oAirway.ThermalDefusivity, this.InputUnits);
                    oAirway.ThermalConductivity = Convert(ConversionType.ThermalConductivity, oAirway.ThermalConductivity, this.InputUnits);
                    oAirway.CH4EmissionRateAirway = Convert(ConversionType.CH4Production, oAirway.CH4EmissionRateAirway, this.InputUnits);
                    oAirway.CH4EmissionRateSurfArea = Convert(ConversionType.CH4EmissionRateSurfArea, oAirway.CH4EmissionRateSurfArea, this.InputUnits);
                    oAirway.RockTemperature = Convert(ConversionType.Temperature, oAirway.RockTemperature, this.InputUnits);

                }
                // Junction temperature and elevation are converted with the Temperature and Length
                // kinds.
                for (int i = 0; i < this.Junctions.Count; i += 1)
                {

                    Junction oJunction = Junctions[i];
                    oJunction.Temperature = Convert(ConversionType.Temperature, oJunction.Temperature, this.InputUnits);
                    oJunction.Elevation = Convert(ConversionType.Length, oJunction.Elevation, this.InputUnits);

                }
                // Every point of every fan curve has its airflow and pressure converted. Fans with
                // an empty Data list are passed over.
                for (int i = 0; i < this.Fans.Count; i += 1)
                {

                    Fan oFan = this.Fans[i];
                    for (int j = 0; j < oFan.Data.Count; j += 1)
                    {

                        FanDataPoint oFDPPoint = oFan.Data[j];
                        oFDPPoint.AirFlowData = Convert(ConversionType.Airflow, oFDPPoint.AirFlowData, this.InputUnits);
                        oFDPPoint.PressureData = Convert(ConversionType.Pressure, oFDPPoint.PressureData, this.InputUnits);

                    }

                }
                // Fire flow, heat and per-oxygen-volume values are converted with the same kinds
                // that fire source events use below.
                for (int i = 0; i < this.Fires.Count; i += 1)
                {

                    Fire oFire = Fires[i];
                    oFire.ContamFlowRate = Convert(ConversionType.Airflow, oFire.ContamFlowRate, this.InputUnits);
                    oFire.HeatInput = Convert(ConversionType.HeatInput, oFire.HeatInput, this.InputUnits);
                    oFire.ContamPerCuFtO2 = Convert(ConversionType.ContamPerCuFtO2, oFire.ContamPerCuFtO2, this.InputUnits);
                    oFire.HeatPerCuFtO2 = Convert(ConversionType.HeatPerCuFtO2, oFire.HeatPerCuFtO2, this.InputUnits);
                    oFire.StandardAirFlow = Convert(ConversionType.Airflow, oFire.StandardAirFlow, this.InputUnits);

                }
                // Only StandardResistance is unit-bearing in an airway normal event; it uses the
                // Resistance kind, as airway resistance does.
                if (this.AirwayNormalEvents.Count > 0)
                {

                    for (int i = 0; i < this.AirwayNormalEvents.Count; i += 1)
                    {

                        AirwayNormalEvent oAWNEvent = this.AirwayNormalEvents[i];
                        oAWNEvent.StandardResistance = Convert(ConversionType.Resistance, oAWNEvent.StandardResistance, this.InputUnits);

                    }

                }
                // The inner loop is bounded by each fan event's Count and indexes that event's
                // Data, so Count must not exceed the number of stored points.
                if (this.FanEvents.Count > 0)
                {

                    for (int i = 0; i < this.FanEvents.Count; i += 1)
                    {

                        FanEvent oFanEventAir = FanEvents[i];
                        for (int j = 0; j < oFanEventAir.Count; j += 1)
                        {

                            oFanEventAir.Data[j].AirFlowData = Convert(ConversionType.Airflow, oFanEventAir.Data[j].AirFlowData, this.InputUnits);
                            oFanEventAir.Data[j].PressureData = Convert(ConversionType.Pressure, oFanEventAir.Data[j].PressureData, this.InputUnits);

                        }

                    }

                }
                // Fire source events mirror the Fire fields, so all five values are converted with
                // the same kinds used for fires above.
                if (this.FireSourceEvents.Count > 0)
                {

                    for (int i = 0; i < this.FireSourceEvents.Count; i += 1)
                    {

                        FireSourceEvent oFireEvent = FireSourceEvents[i];
                        oFireEvent.ContamFlowRate = Convert(ConversionType.Airflow, oFireEvent.ContamFlowRate, this.InputUnits);
                        oFireEvent.HeatInput = Convert(ConversionType.HeatInput, oFireEvent.HeatInput, this.InputUnits);
                        oFireEvent.ContamPerCuFtO2 = Convert(ConversionType.ContamPerCuFtO2, oFireEvent.ContamPerCuFtO2, this.InputUnits);
                        oFireEvent.HeatPerCuFtO2 = Convert(ConversionType.HeatPerCuFtO2, oFireEvent.HeatPerCuFtO2, this.InputUnits);
                        oFireEvent.StandardAirFlow = Convert(ConversionType.Airflow, oFireEvent.StandardAirFlow, this.InputUnits);

                    }

                }
                // Set last, because every Convert call above reads InputUnits as its source
                // system. If it were changed earlier, the remaining fields would be converted as
                // if they were already Imperial. If a Convert call throws first, this line is not
                // reached and InputUnits keeps its old value even though earlier fields were
                // already replaced.
                this.InputUnits = EngineeringUnits.Imperial;

            }

        }
    }
}
