/*
 * Checks and normalizes a loaded network configuration of airways, junctions, fans and
 * fire/heat/contamination sources, and reports what it finds through CLogger. Global settings come
 * first and are clamped or given defaults. Then come per-airway checks, which also compute missing
 * resistances, then junction and fan-curve checks, fixed-pressure fan checks, per-source checks,
 * limit and average-value ranges, and finally topology checks such as self-loops, unmatched or
 * duplicated junction references, isolated or dead-end junctions and duplicate IDs. Most failures
 * log at ERROR_MF and return false at once, while warnings log and continue. The
 * ValidationSuccessful flag is shared state and becomes true only when every check has passed.
 */
#pragma warning disable 1591

namespace MELVANIA
{
    using System;
    using System.Data.Common;
    using System.Xml.Serialization;
    using System.Xml.Schema;

    public partial class MFireConfig : System.IDisposable
    {
        /// <summary>
        /// Returns true only when no check stops it early; the first hard failure logs a message
        /// and returns false, so a configuration with several faults reports only the first one met
        /// in this order. Defaults, clamps and computed resistances are written straight back into
        /// the configuration properties as the checks go. Those writes remain even when a later
        /// check fails, so a second call sees the corrected values rather than the original input.
        /// </summary>
        private bool ValidateConfiguration()
        {
            // Cleared first so that every early `return ValidationSuccessful` below yields false;
            // nothing sets it back to true before the final lines, so a caller reading the flag
            // after a failed run also sees false.
            ValidationSuccessful = false;
            // A reference temperature more than 50 away from 60, meaning outside 10 to 110, is
            // silently replaced by 75 with no message; for example 130 gives 70 > 50 and becomes
            // 75, while 110 gives exactly 50 and is kept.
            if (System.Math.Abs(ReferenceTemperature - 60.0) > 50.0)
            {
                ReferenceTemperature = 75.0;
            }
            // Any verbose-report interval below 1.0E-05, including zero and negative values, falls
            // back to 1.0 without a warning.
            if (TimeIntervalForVerboseReport < 1.0E-05)
            {
                TimeIntervalForVerboseReport = 1.0;
            }
            // Zero or negative time increments are replaced by 15 silently; this must run before
            // the next check, which compares the report interval against the increment.
            if (TimeIncrement <= 0.0)
            {
                TimeIncrement = 15.0;
            }
            // A report interval shorter than the time increment is replaced by the increment
            // divided by 60; with the default increment of 15 the new interval is 0.25.
            if (TimeIntervalForReport < TimeIncrement)
            {
                TimeIntervalForReport = TimeIncrement / 60.0;
            }
            if (ReferenceTemperature > 110.0)
            {
                if (OutputUnits == EngineeringUnits.Imperial)
                {
                    CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  REF. TEMPERATURE GREATER THAN 110.0 DEF.F\r\n");
                }
                else
                {
                    CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  REF. TEMPERATURE GREATER THAN 43 DEG.C\r\n");
                }
                return ValidationSuccessful;
            }
            // Density derived from the reference temperature alone; at 75 the denominator is 535 *
            // 53.35 = 28542.25, giving about 0.07402. It serves both as the default density and as
            // the yardstick for a density the user supplied.
            double computedDensity = 2112.6 / ((ReferenceTemperature + 460.0) * 53.35);
            double referenceDensity = ReferenceDensity;
            // Any stored density under 0.001, including zero and negatives, counts as not given
            // and is replaced by the computed value. Afterwards ReferenceDensity is at least
            // 0.001, which keeps the fire temperature estimate further down, which divides by it,
            // away from a zero divisor.
            if (referenceDensity < 0.001)
            {
                ReferenceDensity = computedDensity;
            }
            else
            {
                // Relative deviation of the given density from the computed one. With a computed
                // 0.074, an input of 0.13 gives 0.056 / 0.074 = 0.757, which is above 0.7 and
                // fatal; an input of 0.115 gives 0.554, which only warns; anything within 50%
                // passes silently.
                double num3 = System.Math.Abs((referenceDensity - computedDensity) / computedDensity);
                if (num3 > 0.7)
                {
                    if (OutputUnits == EngineeringUnits.Imperial)
                    {
                        // The imperial branch passes EngineeringUnits.Imperial, which equals
                        // OutputUnits inside this branch, so both branches convert the same way
                        // and differ only in the unit label printed.
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  REF. DENSITY MUST MATCH REF. TEMPERATURE AND  ATM. PRESSURE.    CURRENT INPUT = " + this.ConvertUnits(ConversionType.Density, referenceDensity, EngineeringUnits.Imperial).ToString("0.00000000") + " LBM/FT3\r\n", isInitializing);
                    }
                    else
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  REF. DENSITY MUST MATCH REF. TEMPERATURE AND  ATM. PRESSURE.    CURRENT INPUT = " + this.ConvertUnits(ConversionType.Density, referenceDensity, OutputUnits).ToString("0.00000000") + " KG/M3\r\n", isInitializing);
                    }
                    return ValidationSuccessful;
                }
                // Deviations between 0.5 and 0.7 are reported as warnings and validation carries
                // on with the user's density unchanged.
                if (num3 > 0.5)
                {
                    if (OutputUnits == EngineeringUnits.Imperial)
                    {
                        CLogger.LogMsg(LogSeverityLevel.WARNING, "\r\n * WARNING *  REF. DENSITY MUST MATCH REF. TEMPERATURE AND  ATM. PRESSURE.    CURRENT INPUT = " + this.ConvertUnits(ConversionType.Density, referenceDensity, EngineeringUnits.Imperial).ToString("0.00000000") + " LBM/FT3\r\n", isInitializing);
                    }
                    else
                    {
                        CLogger.LogMsg(LogSeverityLevel.WARNING, "\r\n * WARNING *  REF. DENSITY MUST MATCH REF. TEMPERATURE AND  ATM. PRESSURE.    CURRENT INPUT = " + this.ConvertUnits(ConversionType.Density, referenceDensity, OutputUnits).ToString("0.00000000") + " KG/M3\r\n", isInitializing);
                    }
                }
            }
            // Out-of-range iteration limits are not fatal: each limit below 5 or above 80 logs a
            // warning showing the rejected value and is then reset to 10.
            if (MaxTemperatureIterations < 5 || MaxTemperatureIterations > 80)
            {
                CLogger.LogMsg(LogSeverityLevel.WARNING, "\r\n * WARNING *  'MaxTemperatureIterations' MUST HAVE A VALUE OF 5 TO 80.    CURRENT INPUT = " + MaxTemperatureIterations.ToString("0") + "\r\n DEFAULTING TO 10\r\n");
                MaxTemperatureIterations = 10;
            }
            if (MaxDynamicIterations < 5 || MaxDynamicIterations > 80)
            {
                CLogger.LogMsg(LogSeverityLevel.WARNING, "\r\n * WARNING *  'MaxDynamicIterations' MUST HAVE A VALUE OF 5 TO 80.    CURRENT INPUT = " + MaxDynamicIterations.ToString("0") + "\r\n DEFAULTING TO 10\r\n");
                MaxDynamicIterations = 10;
            }
            // Only the four codes 1, 0, -1 and -2 are accepted. Unlike the iteration limits there
            // is no fallback value, so any other code ends validation.
            if (OutputDetail != 1 && OutputDetail != 0 && OutputDetail != -1 && OutputDetail != -2)
            {
                CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  'OutputDetail' MUST HAVE A VALUE OF '1', '0', '-1' or '-2'.    CURRENT INPUT = " + OutputDetail.ToString("0") + "\r\n");
                return ValidationSuccessful;
            }
            // An OmitJunctions value of 1 or more forces NetworkOnly to 1 and skips every block
            // below guarded by OmitJunctions <= 0: junction fields, fan curves, airway-end
            // matching, junction degree and duplicate junction numbers. The source start-junction
            // lookup and the StartJunction lookup still search Junctions either way.
            if (OmitJunctions >= 1)
            {
                NetworkOnly = 1;
            }
            // Per-airway pass over the first NumOfAirways entries. Checks run in a fixed order and
            // the first failure returns. Negative identification and junction numbers are fatal,
            // while values above 99999 only warn.
            for (int i = 0; i < NumOfAirways; i++)
            {
                if (Airways[i].Number < 0)
                {
                    CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  'Airways[" + i.ToString("0") + "]->Number' CANNOT BE NEGATIVE.  CURRENT INPUT = " + Airways[i].Number.ToString("0") + "\r\n");
                    return ValidationSuccessful;
                }
                if (Airways[i].Number > 99999)
                {
                    CLogger.LogMsg(LogSeverityLevel.WARNING, "\r\n * WARNING *  'Airways[" + i.ToString("0") + "]->Number' IS GREATER THAN " + 99999.ToString() + ".  CURRENT INPUT = " + Airways[i].Number.ToString("0") + "\r\n");
                }
                if (Airways[i].StartJunction < 0)
                {
                    CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  THE 'StartJunction' FOR AIRWAY " + Airways[i].Number.ToString("0") + " CANNOT BE NEGATIVE.    CURRENT INPUT = " + Airways[i].StartJunction.ToString("0") + "\r\n");
                    return ValidationSuccessful;
                }
                if (Airways[i].StartJunction > 99999)
                {
                    CLogger.LogMsg(LogSeverityLevel.WARNING, "\r\n * WARNING *  THE 'StartJunction' FOR AIRWAY " + Airways[i].Number.ToString("0") + " IS GREATER THAN " + 99999.ToString() + ".    CURRENT INPUT = " + Airways[i].StartJunction.ToString("0") + "\r\n");
                }
                if (Airways[i].EndJunction < 0)
                {
                    CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  THE 'EndJunction' FOR AIRWAY " + Airways[i].Number.ToString("0") + " CANNOT BE NEGATIVE.    CURRENT INPUT = " + Airways[i].EndJunction.ToString("0") + "\r\n");
                    return ValidationSuccessful;
                }
                if (Airways[i].EndJunction > 99999)
                {
                    CLogger.LogMsg(LogSeverityLevel.WARNING, "\r\n * WARNING *  THE 'EndJunction' FOR AIRWAY " + Airways[i].Number.ToString("0") + " IS GREATER THAN " + 99999.ToString() + ".    CURRENT INPUT = " + Airways[i].EndJunction.ToString("0") + "\r\n");
                }
                // Type must be -1, 0 or 1. Further down, -1 requires a fixed flow of at least 1, 0
                // takes a resistance computed from dimensions when none is given, and 1 is matched
                // against the fan list.
                if (Airways[i].Type < -1 || Airways[i].Type > 1)
                {
                    CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  'Type' FOR AIRWAY " + Airways[i].Number.ToString("0") + " MUST HAVE A VALUE OF '-1', '0' OR '1'.    CURRENT INPUT = " + Airways[i].Type.ToString("0") + "\r\n");
                    return ValidationSuccessful;
                }
                // Friction factor, length, area and perimeter must each be non-negative. The
                // messages run the value through ConvertUnits into output units before printing
                // it.
                if (Airways[i].FrictionFactor < 0.0)
                {
                    if (OutputUnits == EngineeringUnits.Imperial)
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  ILLEGAL NEGATIVE INPUT DETECTED FOR 'FrictionFactor' FOR AIRWAY " + Airways[i].Number.ToString("0") + ".    CURRENT INPUT = " + this.ConvertUnits(ConversionType.FrictionFactor, Airways[i].FrictionFactor, OutputUnits).ToString("0.00000000") + " LBM*MIN2/FT4\r\n", isInitializing);
                    }
                    else
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  ILLEGAL NEGATIVE INPUT DETECTED FOR 'FrictionFactor' FOR AIRWAY " + Airways[i].Number.ToString("0") + ".    CURRENT INPUT = " + this.ConvertUnits(ConversionType.FrictionFactor, Airways[i].FrictionFactor, OutputUnits).ToString("0.00000000") + " KG/M3\r\n", isInitializing);
                    }
                    return ValidationSuccessful;
                }
                if (Airways[i].Length < 0.0)
                {
                    if (OutputUnits == EngineeringUnits.Imperial)
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  ILLEGAL NEGATIVE INPUT DETECTED FOR 'Length' FOR AIRWAY " + Airways[i].Number.ToString("0") + ".    CURRENT INPUT = " + this.ConvertUnits(ConversionType.Length, Airways[i].Length, OutputUnits).ToString("0.00000000") + " FT\r\n", isInitializing);
                    }
                    else
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  ILLEGAL NEGATIVE INPUT DETECTED FOR 'Length' FOR AIRWAY " + Airways[i].Number.ToString("0") + ".    CURRENT INPUT = " + this.ConvertUnits(ConversionType.Length, Airways[i].Length, OutputUnits).ToString("0.00000000") + " M\r\n", isInitializing);
                    }
                    return ValidationSuccessful;
                }
                if (Airways[i].CrossSectionalArea < 0.0)
                {
                    if (OutputUnits == EngineeringUnits.Imperial)
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  ILLEGAL NEGATIVE INPUT DETECTED FOR 'CrossSectionalArea' FOR AIRWAY " + Airways[i].Number.ToString("0") + ".    CURRENT INPUT = " + this.ConvertUnits(ConversionType.Area, Airways[i].CrossSectionalArea, OutputUnits).ToString("0.00000000") + " FT2\r\n", isInitializing);
                    }
                    else
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  ILLEGAL NEGATIVE INPUT DETECTED FOR 'CrossSectionalArea' FOR AIRWAY " + Airways[i].Number.ToString("0") + ".    CURRENT INPUT = " + this.ConvertUnits(ConversionType.Area, Airways[i].CrossSectionalArea, OutputUnits).ToString("0.00000000") + " M2\r\n", isInitializing);
                    }
                    return ValidationSuccessful;
                }
                if (Airways[i].Perimeter < 0.0)
                {
                    if (OutputUnits == EngineeringUnits.Imperial)
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  ILLEGAL NEGATIVE INPUT DETECTED FOR 'Perimeter' FOR AIRWAY " + Airways[i].Number.ToString("0") + ".    CURRENT INPUT = " + this.ConvertUnits(ConversionType.Length, Airways[i].Perimeter, OutputUnits).ToString("0.00000000") + " FT\r\n", isInitializing);
                    }
                    else
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  ILLEGAL NEGATIVE INPUT DETECTED FOR 'Perimeter' FOR AIRWAY " + Airways[i].Number.ToString("0") + ".    CURRENT INPUT = " + this.ConvertUnits(ConversionType.Length, Airways[i].Perimeter, OutputUnits).ToString("0.00000000") + " M\r\n", isInitializing);
                    }
                    return ValidationSuccessful;
                }
                // These three checks together reject every airway whose area or perimeter is at
                // most 0.01, so any airway that continues has both above 0.01. The message names
                // the offending field: for example, area 0.005 with perimeter 3 fails the second
                // check and names only the area.
                if (Airways[i].CrossSectionalArea <= 0.01 && Airways[i].Perimeter <= 0.01)
                {
                    if (OutputUnits == EngineeringUnits.Imperial)
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  THE 'CrossSectionalArea' (" + this.ConvertUnits(ConversionType.Area, Airways[i].CrossSectionalArea, OutputUnits).ToString("0.00000000") + " FT2) AND " + " 'Perimeter' (" + this.ConvertUnits(ConversionType.Length, Airways[i].Perimeter, OutputUnits).ToString("0.00000000") + " FT) FOR AIRWAY " + Airways[i].Number.ToString("0") + " ARE UNREASONABLE.\r\n", isInitializing);
                    }
                    else
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  THE 'CrossSectionalArea' (" + this.ConvertUnits(ConversionType.Area, Airways[i].CrossSectionalArea, OutputUnits).ToString("0.00000000") + " M2) AND " + " 'Perimeter' (" + this.ConvertUnits(ConversionType.Length, Airways[i].Perimeter, OutputUnits).ToString("0.00000000") + " M) FOR AIRWAY " + Airways[i].Number.ToString("0") + " ARE UNREASONABLE.\r\n", isInitializing);
                    }
                    return ValidationSuccessful;
                }
                if (Airways[i].CrossSectionalArea <= 0.01 && Airways[i].Perimeter > 0.01)
                {
                    if (OutputUnits == EngineeringUnits.Imperial)
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  THE 'CrossSectionalArea' (" + this.ConvertUnits(ConversionType.Area, Airways[i].CrossSectionalArea, OutputUnits).ToString("0.00000000") + " FT2) FOR AIRWAY " + Airways[i].Number.ToString("0") + " IS UNREASONABLE.\r\n", isInitializing);
                    }
                    else
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  THE 'CrossSectionalArea' (" + this.ConvertUnits(ConversionType.Area, Airways[i].CrossSectionalArea, OutputUnits).ToString("0.00000000") + " M2) FOR AIRWAY " + Airways[i].Number.ToString("0") + " IS UNREASONABLE.\r\n", isInitializing);
                    }
                    return ValidationSuccessful;
                }
                if (Airways[i].CrossSectionalArea > 0.01 && Airways[i].Perimeter <= 0.01)
                {
                    if (OutputUnits == EngineeringUnits.Imperial)
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  THE 'Perimeter' (" + this.ConvertUnits(ConversionType.Length, Airways[i].Perimeter, OutputUnits).ToString("0.00000000") + " FT) FOR AIRWAY " + Airways[i].Number.ToString("0") + " IS UNREASONABLE.\r\n", isInitializing);
                    }
                    else
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  'Perimeter' (" + this.ConvertUnits(ConversionType.Length, Airways[i].Perimeter, OutputUnits).ToString("0.00000000") + " M) FOR AIRWAY " + Airways[i].Number.ToString("0") + " IS UNREASONABLE.\r\n", isInitializing);
                    }
                    return ValidationSuccessful;
                }
                // Fixed-flow airways need a flow of at least 1.0 in stored units. Because of that,
                // no type -1 airway can reach the negative-flow clamp below, which in practice
                // affects only types 0 and 1.
                if (Airways[i].Type == -1 && Airways[i].FlowRate < 1.0)
                {
                    if (OutputUnits == EngineeringUnits.Imperial)
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  THE SPECIFIED FIXED AIRFLOW FOR AIRWAY " + Airways[i].Number.ToString("0") + " WAS\r\n UNLIKELY SMALL OR NEGATIVE.  INPUT OF Q WAS " + this.AlignRight(this.ConvertUnits(ConversionType.Airflow, Airways[i].FlowRate, OutputUnits).ToString("0.0"), 12) + " FT3/MIN\r\n", isInitializing);
                    }
                    else
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  THE SPECIFIED FIXED AIRFLOW FOR AIRWAY " + Airways[i].Number.ToString("0") + " WAS\r\n UNLIKELY SMALL OR NEGATIVE.  INPUT OF Q WAS " + this.AlignRight(this.ConvertUnits(ConversionType.Airflow, Airways[i].FlowRate, OutputUnits).ToString("0.0"), 12) + " M3/SEC\r\n", isInitializing);
                    }
                    return ValidationSuccessful;
                }
                // A negative flow on any other type is clamped to 0 and reported with two
                // warnings, first the original value and then the replacement. The original is
                // held in a local because the field is overwritten before the messages are built.
                if (Airways[i].FlowRate < 0.0)
                {
                    double num86 = Airways[i].FlowRate;
                    Airways[i].FlowRate = 0.0;
                    if (OutputUnits == EngineeringUnits.Imperial)
                    {
                        CLogger.LogMsg(LogSeverityLevel.WARNING, " * WARNING *  THE FLOWRATE FOR AIRWAY " + Airways[i].Number.ToString("0") + " is " + num86 + " and less than " + 0.0 + ".\n");
                        CLogger.LogMsg(LogSeverityLevel.WARNING, " * WARNING *  THE FLOWRATE FOR AIRWAY " + Airways[i].Number.ToString("0") + " HAS BEEN SET TO " + 0.0 + ".\n");
                    }
                    else
                    {
                        CLogger.LogMsg(LogSeverityLevel.WARNING, " * WARNING *  THE FLOWRATE FOR AIRWAY " + Airways[i].Number.ToString("0") + " is " + this.ConvertUnits(ConversionType.Airflow, num86, OutputUnits) + " and less than " + this.ConvertUnits(ConversionType.Airflow, 0.0, OutputUnits).ToString() + ".\n");
                        CLogger.LogMsg(LogSeverityLevel.WARNING, " * WARNING *  THE FLOWRATE FOR AIRWAY " + Airways[i].Number.ToString("0") + " HAS BEEN SET TO " + this.ConvertUnits(ConversionType.Airflow, 0.0, OutputUnits).ToString() + ".\n");
                    }
                }
                // A type-0 airway with no positive resistance gets one computed from its
                // dimensions.
                if (Airways[i].Type == 0 && Airways[i].Resistance <= 0.0)
                {
                    // By this point area already exceeds 0.01 and length is non-negative, so this
                    // test in effect catches a zero length. It logs at warning severity but still
                    // ends validation with false.
                    if (Airways[i].CrossSectionalArea <= 0.0 || Airways[i].Length <= 0.0)
                    {
                        CLogger.LogMsg(LogSeverityLevel.WARNING, "\r\n * WARNING *  NO RESISTANCE AND DIMENSION (OR KF) WERE STATED FOR AIRWAY " + Airways[i].Number.ToString("0") + "\r\n", isInitializing);
                        return ValidationSuccessful;
                    }
                    // Resistance is FrictionFactor * Length * Perimeter / (5.2 * area cubed),
                    // scaled by ReferenceDensity / 0.075. With K 100, L 500, Per 40, A 100 and
                    // density 0.075 this gives 2,000,000 / 5,200,000 ≈ 0.3846; with a density of
                    // 0.07402 it becomes about 0.3796.
                    Airways[i].Resistance = Airways[i].FrictionFactor * Airways[i].Length * Airways[i].Perimeter / (System.Math.Pow(Airways[i].CrossSectionalArea, 3.0) * 5.2) * ReferenceDensity / 0.075;
                }
                // Stores the final resistance, given or computed, as the standard resistance. This runs
                // for every airway that reaches this point, whatever its type.
                Airways[i].StandardResistance = Airways[i].Resistance;
            }
            // Junction and fan-curve checks run only while the junction list is in use.
            if (OmitJunctions <= 0)
            {
                for (int num102 = 0; num102 < Junctions.Count; num102++)
                {
                    // Junction numbers must lie between 1 and 99999, which is stricter than airway
                    // numbers: there 0 passes and large values only warn.
                    if (Junctions[num102].Number <= 0 || Junctions[num102].Number > 99999)
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  'Junctions[" + num102.ToString("0") + "]->Number' MUST HAVE A VALUE OF 1 TO " + 99999.ToString() + ".    CURRENT INPUT = " + Junctions[num102].Number.ToString("0") + "\r\n");
                        return ValidationSuccessful;
                    }
                    // A CH4 concentration outside 0 to 100 is fatal, while a value above 5 only
                    // warns. Both message branches for the range error print the same text.
                    if (Junctions[num102].CH4InitialConc < 0.0 || Junctions[num102].CH4InitialConc > 100.0)
                    {
                        if (OutputUnits == EngineeringUnits.Imperial)
                        {
                            CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  THE 'CH4InitialConc' (" + this.ConvertUnits(ConversionType.Concentration, Junctions[num102].CH4InitialConc, OutputUnits).ToString("0.00000000") + " %) FOR JUNCTION " + Junctions[num102].Number.ToString("0") + " IS INVALID.  IT MUST BE WITHIN 0.0 (NO CH4) AND 100.0 (PURE CH4).\r\n", isInitializing);
                        }
                        else
                        {
                            CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  THE 'CH4InitialConc' (" + this.ConvertUnits(ConversionType.Concentration, Junctions[num102].CH4InitialConc, OutputUnits).ToString("0.00000000") + " %) FOR JUNCTION " + Junctions[num102].Number.ToString("0") + " IS INVALID.  IT MUST BE WITHIN 0.0 (NO CH4) AND 100.0 (PURE CH4).\r\n", isInitializing);
                        }
                        return ValidationSuccessful;
                    }
                    if (Junctions[num102].CH4InitialConc > 5.0)
                    {
                        if (OutputUnits == EngineeringUnits.Imperial)
                        {
                            CLogger.LogMsg(LogSeverityLevel.WARNING, "\r\n * WARNING *  AN UNLIKELY INPUT OF CH4 CONCENTRATION" + this.AlignRight(this.ConvertUnits(ConversionType.Concentration, Junctions[num102].CH4InitialConc, OutputUnits).ToString("0.0"), 6) + " %\r\n AT JUNCTION " + this.AlignRight(Junctions[num102].Number.ToString("0"), 3) + " DETECTED.\r\n", isInitializing);
                        }
                        else
                        {
                            CLogger.LogMsg(LogSeverityLevel.WARNING, "\r\n * WARNING *  AN UNLIKELY INPUT OF 'CH4InitialConc' (" + this.AlignRight(this.ConvertUnits(ConversionType.Concentration, Junctions[num102].CH4InitialConc, OutputUnits).ToString("0.0"), 6) + " %\r\n AT JUNCTION " + this.AlignRight(Junctions[num102].Number.ToString("0"), 3) + " DETECTED.\r\n", isInitializing);
                        }
                    }
                    // Warning only: the test is Module1.Abs of the offset from 75 exceeding 50,
                    // and validation continues whatever the result.
                    if (Module1.Abs(Junctions[num102].Temperature - 75.0) > 50.0)
                    {
                        if (OutputUnits == EngineeringUnits.Imperial)
                        {
                            CLogger.LogMsg(LogSeverityLevel.WARNING, "\r\n * WARNING *  AN UNLIKELY INPUT OF 'Temperature' (" + this.ConvertUnits(ConversionType.Temperature, Junctions[num102].Temperature).ToString("0.00000000") + " DEG.F) FOR JUNCTION " + this.AlignRight(Junctions[num102].Number.ToString("0"), 3) + " DETECTED.\r\n", isInitializing);
                        }
                        else
                        {
                            CLogger.LogMsg(LogSeverityLevel.WARNING, "\r\n * WARNING *  AN UNLIKELY INPUT OF 'Temperature' (" + this.ConvertUnits(ConversionType.Temperature, Junctions[num102].Temperature).ToString("0.00000000") + " DEG.C) FOR JUNCTION " + this.AlignRight(Junctions[num102].Number.ToString("0"), 3) + " DETECTED.\r\n", isInitializing);
                        }
                    }
                }
                // Each fan is paired with an airway by a linear search on the airway number.
                // Finding no airway only warns, and the curve is still checked below.
                for (int j = 0; j < NumOfFans; j++)
                {
                    int num125 = 0;
                    while (num125 < NumOfAirways && Fans[j].AirwayNo != Airways[num125].Number)
                    {
                        num125++;
                    }
                    if (num125 >= NumOfAirways)
                    {
                        CLogger.LogMsg(LogSeverityLevel.WARNING, "\r\n * WARNING *  FAN " + Fans[j].AirwayNo.ToString("0") + " IS ISOLATED FROM THE NETWORK.\r\n", isInitializing);
                    }
                    // A curve must hold between 1 and 40 points. Any other count, including 0 or a
                    // negative count, falls through to the capacity error after this block.
                    if (Fans[j].DataCount >= 1 && Fans[j].DataCount <= 40)
                    {
                        bool outOfOrder = false;
                        int point = 0;
                        // Neighbouring points are compared, and points 0 through DataCount-2 are
                        // tested for negative flow; with one point the loop never runs. Example:
                        // flows 100, -50, 200 set outOfOrder at index 0, then index 1 is negative,
                        // so the negative-flow error returns before the order error is reported.
                        if (point < Fans[j].DataCount - 1)
                        {
                            do
                            {
                                // Equal neighbours also count as out of order, so flows must rise
                                // strictly; for example 0, 5000, 5000 is rejected. If the order
                                // holds, the last point exceeds a non-negative neighbour and so
                                // cannot be negative either.
                                if (Fans[j].Data[point].AirFlowData >= Fans[j].Data[point + 1].AirFlowData)
                                {
                                    outOfOrder = true;
                                }
                                if (Fans[j].Data[point].AirFlowData < 0.0)
                                {
                                    CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  NEGATIVE 'AirFlowData' INPUT DETECTED FOR FAN " + Fans[j].AirwayNo.ToString("0") + ".\r\n", isInitializing);
                                    return ValidationSuccessful;
                                }
                                point++;
                            }
                            while (point < Fans[j].DataCount - 1);
                            // outOfOrder is set when any pair is out of order or equal. This makes
                            // a non-ascending curve an error.
                            if (outOfOrder)
                            {
                                CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  FAN CURVE INPUT MUST BE IN THE ORDER FROM LOW-QF TO HIGH-QF. INVALID ORDER DETECTED FOR FAN  " + Fans[j].AirwayNo.ToString("0") + ".\r\n", isInitializing);
                                return ValidationSuccessful;
                            }
                        }
                        // A valid curve skips the capacity error that follows.
                        continue;
                    }
                    CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  FAN CURVE FOR FAN " + Fans[j].AirwayNo.ToString("0") + " CONTAINS " + Fans[j].DataCount.ToString("0") + " POINTS WHICH IS BEYOND THE CAPACITY OF THE DATA ARRAY (" + 40.ToString("0") + ").\r\n", isInitializing);
                    return ValidationSuccessful;
                }
            }
            // A type-1 airway that no fan references is treated as a fixed-pressure fan whose
            // Resistance field carries the pressure. When NumOfFans is 0 this whole check is
            // skipped, so such airways are not examined at all.
            for (int num133 = 0; num133 < NumOfAirways; num133++)
            {
                if (Airways[num133].Type == 1)
                {
                    if (NumOfFans > 0)
                    {
                        int num135 = 0;
                        while (num135 < NumOfFans && Airways[num133].Number != Fans[num135].AirwayNo)
                        {
                            num135++;
                        }
                        if (num135 < NumOfFans)
                        {
                            // An airway backed by a fan curve needs no pressure check.
                            continue;
                        }
                        if (Airways[num133].Resistance < 0.0)
                        {
                            if (OutputUnits == EngineeringUnits.Imperial)
                            {
                                CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  FIXED-PRESSURE FAN " + Airways[num133].Number.ToString("0") + " HAS AN ILLEGAL NEGATIVE PRESSURE VALUE " + Airways[num133].Resistance.ToString("0.000") + ".\r\n", isInitializing);
                            }
                            else
                            {
                                CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  FIXED-PRESSURE FAN " + Airways[num133].Number.ToString("0") + " HAS AN ILLEGAL NEGATIVE PRESSURE VALUE " + this.ConvertUnits(ConversionType.Resistance, Airways[num133].Resistance).ToString("0.000") + ".\r\n", isInitializing);
                            }
                            return ValidationSuccessful;
                        }
                        // A pressure above 18 in stored units only warns. The imperial message
                        // prints the raw value, and the metric one converts it first.
                        if (Airways[num133].Resistance > 18.0)
                        {
                            if (OutputUnits == EngineeringUnits.Imperial)
                            {
                                CLogger.LogMsg(LogSeverityLevel.WARNING, "\r\n * WARNING *  THE INPUT VALUE FOR FIXED-PRESSURE FAN " + Airways[num133].Number.ToString("0") + " WAS\r\n UNLIKELY TOO LARGE. THE INPUT FAN PRESSURE WAS " + this.AlignRight(Airways[num133].Resistance.ToString("0.000"), 9) + ".\r\n", isInitializing);
                            }
                            else
                            {
                                CLogger.LogMsg(LogSeverityLevel.WARNING, "\r\n * WARNING *  THE INPUT VALUE FOR FIXED-PRESSURE FAN " + Airways[num133].Number.ToString("0") + " WAS\r\n UNLIKELY TOO LARGE. THE INPUT FAN PRESSURE WAS " + this.AlignRight(this.ConvertUnits(ConversionType.Resistance, Airways[num133].Resistance).ToString("0.000"), 9) + ".\r\n", isInitializing);
                            }
                        }
                    }
                }
            }
            // fanOnFanAirway becomes true once any fan's airway number matches a type-1 airway. The
            // pairs are scanned exhaustively, but a later mismatch never clears the flag.
            bool fanOnFanAirway = false;
            for (int k = 0; k < NumOfFans; k++)
            {
                for (int l = 0; l < NumOfAirways; l++)
                {
                    if (Airways[l].Type != 1)
                    {
                        continue;
                    }
                    if (Airways[l].Number == Fans[k].AirwayNo)
                    {
                        fanOnFanAirway = true;
                    }
                }
            }
            // The warning also fires when there are no fans at all, or when fans exist but none
            // sits on a type-1 airway.
            if (!fanOnFanAirway)
            {
                CLogger.LogMsg(LogSeverityLevel.WARNING, "\r\n* WARNING * NO FAN IN THE NETWORK.\r\n", isInitializing);
            }
            int num144 = NumOfFires;
            if (num144 > 0)
            {
                // Having several sources only warns; each one is still checked in full below.
                if (num144 > 1)
                {
                    CLogger.LogMsg(LogSeverityLevel.WARNING, "\r\n * WARNING *  A MINE NETWORK CONTAINING MORE THAN ONE FIRE/HEAT/CONTAMINATION SOURCE MAY PRODUCE UNPREDICTABLE RESULTS.  " + num144.ToString("0") + " FIRE/HEAT/CONTAMINATION SOURCES HAVE BEEN SPECIFIED IN THIS MINE NETWORK.\r\n");
                }
                for (int n = 0; n < NumOfFires; n++)
                {
                    // Every source must name an existing airway. Unlike an unmatched fan, an
                    // unmatched source is fatal.
                    int num146 = 0;
                    while (num146 < NumOfAirways && Fires[n].AirwayNo != Airways[num146].Number)
                    {
                        num146++;
                    }
                    if (num146 >= NumOfAirways)
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  HEAT SOURCE " + Fires[n].AirwayNo.ToString("0") + " DOES NOT MATCH ANY AIRWAY IN THE NETWORK.\r\n", isInitializing);
                        return ValidationSuccessful;
                    }
                    // The start junction of the source's airway must appear in Junctions. This
                    // runs even when OmitJunctions skipped the junction checks, so with an empty
                    // junction list any source fails here.
                    int num148 = 0;
                    while (num148 < Junctions.Count && Airways[num146].StartJunction != Junctions[num148].Number)
                    {
                        num148++;
                    }
                    if (num148 >= Junctions.Count)
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  THE STARTING JUNCTION NUMBER OF HEAT SOURCE " + Fires[n].AirwayNo.ToString("0") + " COULD NOT BE FOUND.\r\n", isInitializing);
                        return ValidationSuccessful;
                    }
                    // Flow rates, concentrations and heat fields must be non-negative, and
                    // ContamConcentration may not exceed 100.
                    if (Fires[n].ContamFlowRate < 0.0)
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  ILLEGAL NEGATIVE INPUT DETECTED FOR 'ContamFlowRate' FOR HEAT SOURCE " + Fires[n].AirwayNo.ToString("0") + ".    CURRENT INPUT = " + this.ConvertUnits(ConversionType.Airflow, Fires[n].ContamFlowRate).ToString("0.00000000") + " FT\r\n", isInitializing);
                        return ValidationSuccessful;
                    }
                    if (Fires[n].ContamConcentration < 0.0)
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  ILLEGAL NEGATIVE INPUT DETECTED FOR 'ContamConcentration' FOR HEAT SOURCE " + Fires[n].AirwayNo.ToString("0") + ".    CURRENT INPUT = " + this.ConvertUnits(ConversionType.Concentration, Fires[n].ContamConcentration).ToString("0.00000000") + " %\r\n", isInitializing);
                        return ValidationSuccessful;
                    }
                    if (Fires[n].ContamConcentration > 100.0)
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  'ContamConcentration' HIGHER THAN 100% FOR HEAT SOURCE " + Fires[n].AirwayNo.ToString("0") + ".    CURRENT INPUT = " + this.ConvertUnits(ConversionType.Concentration, Fires[n].ContamConcentration).ToString("0.00000000") + " %\r\n", isInitializing);
                        return ValidationSuccessful;
                    }
                    if (Fires[n].O2ConcLeavingFire < 0.0)
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  ILLEGAL NEGATIVE INPUT DETECTED FOR 'O2ConcLeavingFire' FOR HEAT SOURCE " + Fires[n].AirwayNo.ToString("0") + ".    CURRENT INPUT = " + this.ConvertUnits(ConversionType.Concentration, Fires[n].O2ConcLeavingFire).ToString("0.00000000") + " FT\r\n", isInitializing);
                        return ValidationSuccessful;
                    }
                    if (Fires[n].ContamPerCuFtO2 < 0.0)
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  ILLEGAL NEGATIVE INPUT DETECTED FOR 'ContamPerCuFtO2' FOR HEAT SOURCE " + Fires[n].AirwayNo.ToString("0") + ".    CURRENT INPUT = " + this.ConvertUnits(ConversionType.ContamPerCuFtO2, Fires[n].ContamPerCuFtO2).ToString("0.00000000") + " FT\r\n", isInitializing);
                        return ValidationSuccessful;
                    }
                    if (Fires[n].HeatPerCuFtO2 < 0.0)
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  ILLEGAL NEGATIVE INPUT DETECTED FOR 'HeatPerCuFtO2' FOR HEAT SOURCE " + Fires[n].AirwayNo.ToString("0") + ".    CURRENT INPUT = " + this.ConvertUnits(ConversionType.HeatPerCuFtO2, Fires[n].HeatPerCuFtO2).ToString("0.00000000") + " FT\r\n", isInitializing);
                        return ValidationSuccessful;
                    }
                    // A TransitionTime below 1.0E-05 minutes, including zero, is fatal.
                    if (Fires[n].TransitionTime < 1.0E-05)
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  'TransitionTime' LESS THAN 1.0E-5 MINS FOR HEAT SOURCE " + Fires[n].AirwayNo.ToString("0") + ".    CURRENT INPUT = " + Fires[n].TransitionTime.ToString("0.00000000") + " MINS\r\n", isInitializing);
                        return ValidationSuccessful;
                    }
                    if (Fires[n].StandardAirFlow < 0.0)
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  ILLEGAL NEGATIVE INPUT DETECTED FOR 'StandardAirFlow' FOR HEAT SOURCE " + Fires[n].AirwayNo.ToString("0") + ".    CURRENT INPUT = " + this.ConvertUnits(ConversionType.Airflow, Fires[n].StandardAirFlow).ToString("0.00000000") + " FT\r\n", isInitializing);
                        return ValidationSuccessful;
                    }
                    // The temperature estimate runs only when StandardAirFlow exceeds 10, which
                    // keeps that divisor well away from zero. num167 starts at
                    // (ReferenceTemperature + 9900) squared and adds 2 * HeatInput /
                    // (StandardAirFlow * ReferenceDensity * 2.4E-05). At a reference of 75 with
                    // zero heat input, num167 = 9975² = 99,500,625.
                    if (Fires[n].StandardAirFlow > 10.0)
                    {
                        double num167 = Module1.Power(ReferenceTemperature + 9900.0, 2) + Fires[n].HeatInput * 2.0 / (Fires[n].StandardAirFlow * ReferenceDensity * 2.4E-05);
                        // A negative HeatInput lowers num167. Falling below 94,000,000 is fatal;
                        // the square root of that is about 9695.4, so this matches num169 dropping
                        // below about -204.6. It also keeps Sqrt from seeing a negative argument.
                        if (num167 < 94000000.0)
                        {
                            CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  ABNORMAL TEMPERATURE WAS RESULTED IN AIRWAY " + Fires[n].AirwayNo.ToString("0") + ".  ADJUST 'HeatInput' AND/OR 'StandardAirFlow'.\r\n", isInitializing);
                            return ValidationSuccessful;
                        }
                        double num169 = System.Math.Sqrt(num167) - 9900.0;
                        // The warning needs all of the following: O2ConcLeavingFire at most 0.1,
                        // ContamPerCuFtO2 at most 0.001, HeatPerCuFtO2 below 1, and num169 outside
                        // -70 to 3000. If any of the three fields is larger, no warning is given.
                        if (Fires[n].O2ConcLeavingFire <= 0.1 && Fires[n].ContamPerCuFtO2 <= 0.001 && Fires[n].HeatPerCuFtO2 < 1.0 && (num169 < -70.0 || num169 > 3000.0))
                        {
                            CLogger.LogMsg(LogSeverityLevel.WARNING, "\r\n * WARNING *  ABNORMAL TEMPERATURE MAY RESULT IN AIRWAY " + Fires[n].AirwayNo.ToString("0") + ".  ADJUST 'HeatInput' AND/OR 'StandardAirFlow'.\r\n", isInitializing);
                        }
                    }
                    if (Fires[n].HeatPerCuFtO2 >= 500.0)
                    {
                        CLogger.LogMsg(LogSeverityLevel.WARNING, "\r\n * WARNING *  'HeatPerCuFtO2' FOR HEAT SOURCE " + Fires[n].AirwayNo.ToString("0") + " IS UNLIKELY HIGH,  ANOMALOUS CONSEQUENCE MAY RESULT.    CURRENT INPUT = " + this.ConvertUnits(ConversionType.HeatPerCuFtO2, Fires[n].HeatPerCuFtO2).ToString("0.00000000") + "\r\n", isInitializing);
                    }
                    // A negative HeatInput marks a cooling station. The three fields are zeroed
                    // only after they have passed the sign checks and the temperature warning
                    // above, so their original values still counted there.
                    if (Fires[n].HeatInput < 0.0)
                    {
                        CLogger.LogMsg(LogSeverityLevel.INFO, "\r\n * ATTENTION *  AIRWAY " + Fires[n].AirwayNo.ToString("0") + " IS DECLARED AS A FIXED-CAPACITY COOLING STATION.\r\n", isInitializing);
                        Fires[n].O2ConcLeavingFire = 0.0;
                        Fires[n].ContamPerCuFtO2 = 0.0;
                        Fires[n].HeatPerCuFtO2 = 0.0;
                    }
                }
            }
            // The configured StartJunction must appear in Junctions whatever OmitJunctions is set
            // to.
            int num174 = 0;
            while (num174 < Junctions.Count && Junctions[num174].Number != StartJunction)
            {
                num174++;
            }
            if (num174 >= Junctions.Count)
            {
                int startJunction = StartJunction;
                CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  'StartJunction' " + startJunction.ToString("0") + " NOT FOUND.\r\n", isInitializing);
                return ValidationSuccessful;
            }
            double startJunctionTemperature = StartJunctionTemperature;
            // Bounds of -40 to 120 are compared in stored units and only warn. The message
            // converts the value and labels it "(F)".
            if (startJunctionTemperature < -40.0 || startJunctionTemperature > 120.0)
            {
                CLogger.LogMsg(LogSeverityLevel.WARNING, "\r\n * WARNING *  CHECK UNLIKELY VALUE OF AIR TEMP. AT STARTING JUNCTION.\r\n THE CURRENT INPUT VALUE WAS" + this.AlignRight(this.ConvertUnits(ConversionType.Temperature, startJunctionTemperature).ToString(".00"), 9) + " (F).\r\n");
            }
            double timeEquillibrium = TimeEquillibrium;
            // A zero or negative equilibrium time is fatal.
            if (timeEquillibrium <= 0.0)
            {
                CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  ILLEGAL ZERO OR NEGATIVE INPUT VALUE OF 'TimeEquillibrium' " + timeEquillibrium.ToString("0.0") + " (HOURS) DETECTED.");
                return ValidationSuccessful;
            }
            double fumeCriteria = FumeCriteria;
            // Fume, CH4 and temperature criteria must each lie within 0.0001 to 1 inclusive.
            if (fumeCriteria < 0.0001 || fumeCriteria > 1.0)
            {
                CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  ILLEGAL INPUT DETECTED FOR 'FumeCriteria'.    CURRENT INPUT = " + this.ConvertUnits(ConversionType.Concentration, fumeCriteria).ToString("0.00000000") + " %\r\n", isInitializing);
                return ValidationSuccessful;
            }
            double cH4Criteria = CH4Criteria;
            if (cH4Criteria < 0.0001 || cH4Criteria > 1.0)
            {
                CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  ILLEGAL INPUT DETECTED FOR 'CH4Criteria'.    CURRENT INPUT = " + this.ConvertUnits(ConversionType.Concentration, cH4Criteria).ToString("0.00000000") + " %\r\n", isInitializing);
                return ValidationSuccessful;
            }
            double temperatureCriteria = TemperatureCriteria;
            if (temperatureCriteria < 0.0001 || temperatureCriteria > 1.0)
            {
                CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  ILLEGAL INPUT DETECTED FOR 'TemperatureCriteria'.    CURRENT INPUT = " + this.ConvertUnits(ConversionType.Temperature, temperatureCriteria).ToString("0.00000000") + " DEG.F\r\n", isInitializing);
                return ValidationSuccessful;
            }
            // The pressure-drop limit bounds default to 1.0E-10 and 0.5. When InputUnits is
            // Metric, both bounds are first passed through ConvertUnits(Pressure, …) and then
            // compared with the stored value.
            double num180 = 1.0E-10;
            double num181 = 0.5;
            if (InputUnits == EngineeringUnits.Metric)
            {
                num180 = this.ConvertUnits(ConversionType.Pressure, 1E-10);
                num181 = this.ConvertUnits(ConversionType.Pressure, 0.5);
            }
            double pressureDropWarningLimit = PressureDropWarningLimit;
            if (pressureDropWarningLimit < num180 || pressureDropWarningLimit > num181)
            {
                // The raw value is printed when the input and output units agree; otherwise it is
                // converted first.
                if (OutputUnits == InputUnits)
                {
                    CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  ILLEGAL INPUT DETECTED FOR 'PressureDropWarningLimit'.    CURRENT INPUT = " + pressureDropWarningLimit.ToString("0.00000000") + "\r\n", isInitializing);
                }
                else
                {
                    CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  ILLEGAL INPUT DETECTED FOR 'PressureDropWarningLimit'.    CURRENT INPUT = " + this.ConvertUnits(ConversionType.Pressure, pressureDropWarningLimit).ToString("0.00000000") + "\r\n", isInitializing);
                }
                return ValidationSuccessful;
            }
            double fumeWarningLimit = FumeWarningLimit;
            // Remaining limit ranges are 1.0E-10 to 1 for fume, 1.0E-10 to 10 for CH4 and 1.0E-10
            // to 1000 for temperature, all fatal when outside.
            if (fumeWarningLimit < 1E-10 || fumeWarningLimit > 1.0)
            {
                CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  ILLEGAL INPUT DETECTED FOR 'FumeWarningLimit'.    CURRENT INPUT = " + this.ConvertUnits(ConversionType.Concentration, fumeWarningLimit).ToString("0.00000000") + " %\r\n", isInitializing);
                return ValidationSuccessful;
            }
            double cH4WarningLimit = CH4WarningLimit;
            if (cH4WarningLimit < 1E-10 || cH4WarningLimit > 10.0)
            {
                CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  ILLEGAL INPUT DETECTED FOR 'CH4WarningLimit'.    CURRENT INPUT = " + this.ConvertUnits(ConversionType.Concentration, cH4WarningLimit).ToString("0.00000000") + " %\r\n", isInitializing);
                return ValidationSuccessful;
            }
            double temperatureLimit = TemperatureLimit;
            if (temperatureLimit < 1E-10 || temperatureLimit > 1000.0)
            {
                CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  ILLEGAL INPUT DETECTED FOR 'TemperatureLimit'.    CURRENT INPUT = " + this.ConvertUnits(ConversionType.Temperature, temperatureLimit).ToString("0.00000000") + " DEG.F\r\n", isInitializing);
                return ValidationSuccessful;
            }
            // With AvgValueDataPresent at 1 or more, the six average values are range-checked.
            // Otherwise they are overwritten with defaults, each of which lies inside the range
            // that would have been checked, for example 500 within 10 to 3000 for length.
            if (AvgValueDataPresent >= 1)
            {
                double averageDiffusivity = AverageDiffusivity;
                if (averageDiffusivity < 1E-05 || averageDiffusivity > 10.0)
                {
                    CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  ILLEGAL INPUT DETECTED FOR 'AverageDiffusivity'.    CURRENT INPUT = " + this.ConvertUnits(ConversionType.ThermalDiffusivity, averageDiffusivity).ToString("0.00000000") + " FT2/HR\r\n", isInitializing);
                    return ValidationSuccessful;
                }
                double averageConductivity = AverageConductivity;
                if (averageConductivity < 1E-05 || averageConductivity > 50.0)
                {
                    CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  ILLEGAL INPUT DETECTED FOR 'AverageConductivity'.    CURRENT INPUT = " + this.ConvertUnits(ConversionType.ThermalConductivity, averageConductivity).ToString("0.00000000") + " BTU/HR*FT*F\r\n", isInitializing);
                    return ValidationSuccessful;
                }
                double averageFrictionFactor = AverageFrictionFactor;
                if (averageFrictionFactor < 10.0 || averageFrictionFactor > 1000.0)
                {
                    CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  ILLEGAL INPUT DETECTED FOR 'AverageFrictionFactor'.    CURRENT INPUT = " + this.ConvertUnits(ConversionType.FrictionFactor, averageFrictionFactor).ToString("0.00000000") + " LBM*MIN2/FT4\r\n", isInitializing);
                    return ValidationSuccessful;
                }
                double averageLength = AverageLength;
                if (averageLength < 10.0 || averageLength > 3000.0)
                {
                    CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  ILLEGAL INPUT DETECTED FOR 'AverageLength'.    CURRENT INPUT = " + this.ConvertUnits(ConversionType.Length, averageLength).ToString("0.00000000") + " FT\r\n", isInitializing);
                    return ValidationSuccessful;
                }
                double averageCrossSection = AverageCrossSection;
                if (averageCrossSection < 0.1 || averageCrossSection > 500.0)
                {
                    CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  ILLEGAL INPUT DETECTED FOR 'AverageCrossSection'.    CURRENT INPUT = " + this.ConvertUnits(ConversionType.Area, averageCrossSection).ToString("0.00000000") + " FT2\r\n", isInitializing);
                    return ValidationSuccessful;
                }
                double averagePerimiter = AveragePerimiter;
                if (averagePerimiter < 0.1 || averagePerimiter > 100.0)
                {
                    CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  ILLEGAL INPUT DETECTED FOR 'AveragePerimiter'.    CURRENT INPUT = " + this.ConvertUnits(ConversionType.Length, averagePerimiter).ToString("0.00000000") + " FT\r\n", isInitializing);
                    return ValidationSuccessful;
                }
            }
            else
            {
                // These defaults replace any values already present, whether or not the user
                // supplied them.
                AverageDiffusivity = 0.1;
                AverageConductivity = 3.0;
                AverageFrictionFactor = 100.0;
                AverageLength = 500.0;
                AverageCrossSection = 100.0;
                AveragePerimiter = 40.0;
            }
            // Topology pass over airways. An airway whose start and end junction numbers are equal
            // is rejected first.
            for (int num196 = 0; num196 < NumOfAirways; num196++)
            {
                if (Airways[num196].StartJunction == Airways[num196].EndJunction)
                {
                    CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  AIRWAY " + Airways[num196].Number.ToString("0") + " IS ISOLATED FROM THE NETWORK.\r\n", isInitializing);
                    return ValidationSuccessful;
                }
                int num198 = 0;
                int num199 = 0;
                // Each airway end is counted against the junction list: a count of 0 means the end
                // is missing, and 2 or more means a duplicate. Only numbers referenced by airways
                // are caught here; the pairwise scan further down catches duplicates that no
                // airway references.
                if (OmitJunctions <= 0)
                {
                    for (int num200 = 0; num200 < Junctions.Count; num200++)
                    {
                        if (Airways[num196].StartJunction == Junctions[num200].Number)
                        {
                            num198++;
                        }
                        if (Airways[num196].EndJunction == Junctions[num200].Number)
                        {
                            num199++;
                        }
                    }
                    if (num198 == 0)
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  AIRWAY " + Airways[num196].Number.ToString("0") + " IS ISOLATED FROM THE NETWORK " + " FOR THE UNSPECIFIED END " + Airways[num196].StartJunction.ToString("0") + " IN JUNCTION LIST.\r\n", isInitializing);
                        return ValidationSuccessful;
                    }
                    if (num198 >= 2)
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  DUPLICATED JUNCTION NUMBER " + Airways[num196].StartJunction.ToString("0") + " IN JUNCTION LIST.\r\n", isInitializing);
                        return ValidationSuccessful;
                    }
                    if (num199 == 0)
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  AIRWAY " + Airways[num196].Number.ToString("0") + " IS ISOLATED FROM THE NETWORK " + " FOR THE UNSPECIFIED END " + Airways[num196].EndJunction.ToString("0") + " IN JUNCTION LIST.\r\n", isInitializing);
                        return ValidationSuccessful;
                    }
                    if (num199 >= 2)
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  DUPLICATED JUNCTION NUMBER " + Airways[num196].EndJunction.ToString("0") + " IN JUNCTION LIST.\r\n", isInitializing);
                        return ValidationSuccessful;
                    }
                }
            }
            if (OmitJunctions <= 0)
            {
                // Degree count: the number of airways touching this junction at either end.
                // Because of the `||`, each airway counts at most once. Example: junction 7 is the
                // start of airway 3 and the end of airway 5, giving 2, which passes; if only
                // airway 3 touched it the count would be 1 and the junction a dead end.
                for (int num207 = 0; num207 < Junctions.Count; num207++)
                {
                    int num208 = 0;
                    int num209 = 0;
                    if (num209 < NumOfAirways)
                    {
                        do
                        {
                            // number and endJunction both hold this junction's number, so the test
                            // is whether the junction is the airway's start or its end.
                            int number = Junctions[num207].Number;
                            int startJunction2 = Airways[num209].StartJunction;
                            int endJunction = Junctions[num207].Number;
                            int endJunction2 = Airways[num209].EndJunction;
                            if (number == startJunction2 || endJunction == endJunction2)
                            {
                                num208++;
                            }
                            num209++;
                        }
                        while (num209 < NumOfAirways);
                    }
                    // Counts of 2 or more fall through as valid.
                    switch (num208)
                    {
                        case 0:
                            {
                                CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  JUNCTION " + Junctions[num207].Number.ToString("0") + " IS ISOLATED FROM THE NETWORK.\r\n", isInitializing);
                                return ValidationSuccessful;
                            }
                        case 1:
                            {
                                CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  JUNCTION " + Junctions[num207].Number.ToString("0") + " IS A DEADEND.\r\n", isInitializing);
                                return ValidationSuccessful;
                            }
                    }
                }
            }
            // Pairwise forward scan, quadratic in the airway count, reporting the first airway
            // whose number recurs later. Example: numbers 4, 9, 4 match at indices 0 and 2, so 4
            // is reported.
            for (int num212 = 0; num212 < NumOfAirways - 1; num212++)
            {
                int num213 = 0;
                for (int num214 = num212 + 1; num214 < NumOfAirways; num214++)
                {
                    if (Airways[num212].Number == Airways[num214].Number)
                    {
                        num213++;
                    }
                }
                if (num213 > 0)
                {
                    CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  DUPLICATED AIRWAY ID NUMBER " + Airways[num212].Number.ToString("0") + " IN THE AIRWAY SPECIFICATIONS.\r\n", isInitializing);
                    return ValidationSuccessful;
                }
            }
            if (OmitJunctions <= 0)
            {
                // The same pairwise scan for junction numbers, including ones no airway
                // references.
                for (int num218 = 0; num218 < Junctions.Count - 1; num218++)
                {
                    int num219 = 0;
                    for (int num220 = num218 + 1; num220 < Junctions.Count; num220++)
                    {
                        if (Junctions[num218].Number == Junctions[num220].Number)
                        {
                            num219++;
                        }
                    }
                    if (num219 >= 1)
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n * ERROR *  DUPLICATED JUNCTION ID NUMBER " + Junctions[num218].Number.ToString("0") + " IN THE JUNCTION SPECIFICATIONS.\r\n", isInitializing);
                        return ValidationSuccessful;
                    }
                }
            }

            // Reached only when no check returned early, so the flag and the return value agree.
            ValidationSuccessful = true;
            return true;
        }
    }
}
