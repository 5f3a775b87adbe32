using System;

namespace MELVANIA
{
    /// <summary>
    /// Unit conversion on the factors in MFireConvert. The engine computes in imperial units:
    /// Convert(type, value, units) takes a value into them, ConvertUnits takes it back out.
    /// </summary>
    public partial class MFireConfig : IDisposable
    {
        /// <summary>
        /// The factor from the metric unit of a quantity to its imperial unit (all but temperature).
        /// </summary>
        private static double MetricToImperialFactor(ConversionType type)
        {
            switch (type)
            {
                case ConversionType.Density:
                    return MFireConvert.KILOGRAMS_PER_CUBIC_METER_TO_POUNDS_PER_CUBIC_FOOT;
                case ConversionType.Pressure:
                    return MFireConvert.PascalsToInWG(1.0);
                case ConversionType.Length:
                    return MFireConvert.MetersToFeet(1.0);
                case ConversionType.Area:
                    return MFireConvert.SquareMetersToSquareFeet(1.0);
                case ConversionType.Airflow:
                case ConversionType.CH4Production:
                    return MFireConvert.CUBIC_METER_PER_SECOND_TO_CUBIC_FEET_PER_MINUTE;
                case ConversionType.Resistance:
                    return MFireConvert.RESISTANCE_CONV_FACTOR;
                case ConversionType.FrictionFactor:
                    return MFireConvert.FRICTION_FACTOR_CONV_FACTOR;
                case ConversionType.ThermalDiffusivity:
                    return MFireConvert.THERMAL_DIFFUSIVITY_CONV_FACTOR;
                case ConversionType.ThermalConductivity:
                    return MFireConvert.THERMAL_CONDUCTIVITY_CONV_FACTOR;
                case ConversionType.CH4EmissionRateSurfArea:
                    // m3/s per m2 of surface to ft3/min per ft2.
                    return MFireConvert.CUBIC_METER_PER_SECOND_TO_CUBIC_FEET_PER_MINUTE / MFireConvert.SquareMetersToSquareFeet(1.0);
                case ConversionType.HeatInput:
                    return MFireConvert.WATTS_TO_BTU_PER_MINUTE;
                case ConversionType.HeatPerCuFtO2:
                    // J per m3 of oxygen to BTU per ft3: a joule is a watt for one sixtieth of a minute.
                    return MFireConvert.WATTS_TO_BTU_PER_MINUTE / 60.0 / MFireConvert.CubicMetersToCubicFeet(1.0);
                default:
                    // ContamPerCuFtO2 is a ratio of volumes and Concentration a percentage.
                    return 1.0;
            }
        }

        /// <summary>
        /// Converts a value given in units into imperial units.
        /// </summary>
        private double Convert(ConversionType type, double value, EngineeringUnits units)
        {
            if (units != EngineeringUnits.Metric)
            {
                return value;
            }
            if (type == ConversionType.Temperature)
            {
                return MFireConvert.CelciusToFarenheit(value);
            }
            return value * MetricToImperialFactor(type);
        }

        /// <summary>
        /// Converts an imperial value into units.
        /// </summary>
        internal double ConvertUnits(ConversionType type, double value, EngineeringUnits units)
        {
            if (units != EngineeringUnits.Metric)
            {
                return value;
            }
            if (type == ConversionType.Temperature)
            {
                return MFireConvert.FarenheitToCelcius(value);
            }
            return value / MetricToImperialFactor(type);
        }

        /// <summary>
        /// Converts a value given in InputUnits into units.
        /// </summary>
        private double Convert(EngineeringUnits units, ConversionType type, double value)
        {
            return ConvertUnits(type, Convert(type, value, InputUnits), units);
        }

        /// <summary>
        /// Converts an imperial value into the output units.
        /// </summary>
        internal double ConvertUnits(ConversionType type, double value)
        {
            return ConvertUnits(type, value, OutputUnits);
        }
    }
}
