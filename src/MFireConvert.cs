using System;
using System.Linq;


using MELVANIA;

namespace MELVANIA
{
	public class MFireConvert
	{
		// Thermal conductivity conversion factor from KCal/m-sec -deg C to BTU/ft-min-deg F
		public static double THERMAL_CONDUCTIVITY_CONV_FACTOR = 0.5778;

		// Friction factor conversion factor from (Pa*(m**3/sec**2)/m**4) to in. w.g (JHP)
		// Exact value not being used so place holder used.
		// Doesn't appear to get used but is convereted at time of asignment for future use to standard units.
		public static double FRICTION_FACTOR_CONV_FACTOR = 5391.0;

		// Resistance conversion factor from (NS**2/M**8) to (in. w.g)(min**2/1000 cfm**2) (JHP)
		// Constant is (0.0040146308 * ((60 sec/ 1 min)**2 / (1 m**2/ 3.280839895 ft**2)**2
		// * (1000 cfm / (60 sec * (1 m**3 / 3.280839895 ft**3))/1 m**3/sec)**2)
		// = 8.953.
		// Doesn't need conversion because function CalculateResistance allready converts.
		public static double RESISTANCE_CONV_FACTOR = 8.953;

		// Thermal diffusivity conversion factor from M**2/SEC to ft**2/Hr
		// Constant is ((3600 sec / 1 hr) * (1 m / 3.280839895 ft)**2)) = 38750.0775
		// Following is from the original make, arbitrary value to avoid confusion.
		public static double THERMAL_DIFFUSIVITY_CONV_FACTOR = 38750.0000;

		// Conversion for Pascal to in Water Guage for READ2.dat READ3.dat
		// Conversion is 1 Inwg = 249.0889 Pa or 0.00401463079199 Inwg = 1Pa
		public static double PASCALS_TO_INCH_WATER_GAUGE = 0.00401463079199;

		// Conversion between meters to feet
		public static double METERS_TO_FEET = 3.280839895;

		// Conversion between kilograms and pounds
		public static double KILOGRAMS_TO_POUNDS = 2.20462262185;

		// Conversion between kilograms per cubic meter and pounds per cubic foot
		public static double KILOGRAMS_PER_CUBIC_METER_TO_POUNDS_PER_CUBIC_FOOT = 0.062428;

		// Conversion ratio from joules per second to BTU per minute
		// 0.05687 BTU / min = 1 Joule / sec
		public static double WATTS_TO_BTU_PER_MINUTE = 0.05687;

		// Conversion ratio from cubic meter per second to cubic feet per minute
		// 2118.88 cubic feet / min = 1 cubic meter / sec
		public static double CUBIC_METER_PER_SECOND_TO_CUBIC_FEET_PER_MINUTE = 2118.88;

		// Conversion ratio from the per-unit (pu) system to NS^2/M^8
		// See fan cards section PU = NS ^ 2 of MINEVENT code.
		// 1.1183 NS^2/M^8 = 1 PU
		public static double PU_TO_NS2PERM8 = 1.1183;

		// Conversion ratio from square meter per second to square feet per hour
		// 38750.0775 square feet/hr = 1 Square Meter/sec
		public static double SQUARE_METER_PER_SECOND_TO_SQUARE_FEET_PER_HOUR = 38750.0775;

		// Contaminent (smoke) per cubic foot of Oxegen - legacy V4.89c code
		// We presume 1 cubic foot produces exactly 1 unit of smoke, then
		// the FumeConc is the ratio of the original fume to the remaining oxegen.
		public static double CONTAMINENT_PER_CUBIC_FOOT_OF_O2 = 1.0;

		// Heat per cubic foot of oxygen - legacy V4.89c code
		// The legacy code uses this value to calculate heat of a fire.
		public static double HEAT_PER_CUBIC_FOOT_OF_O2 =  33.472;

		// Emission rate surface area correction - legacy source code
		// Allows user input to remain the same with different size airways.
		public static double EMISSION_RATE_SURFACE_AREA = 0.00508;

		// Temperature stabilization in testing
		public static double TEMPERURE_ACCURACY = (9.0 / 5.0); // ~1.8
		
		public static double CelciusToFarenheit(double c)
		{
			return (c * 1.8) + 32.0;
		}

		public static double FarenheitToCelcius(double f)
		{
			return (f - 32.0) * (5.0 / 9.0); // ~0.5555555555555556
		}
		
		public static double PascalsToInWG(double pa)
		{
			return PASCALS_TO_INCH_WATER_GAUGE * pa;
		}

		public static double MetersToFeet(double m)
		{
			return METERS_TO_FEET * m;
		}

		public static double SquareMetersToSquareFeet(double m)
		{
			return Math.Pow(METERS_TO_FEET, 2) * m;
		}

		public static double CubicMetersToCubicFeet(double m)
		{
			return Math.Pow(METERS_TO_FEET, 3) * m;
		}

	}
}
