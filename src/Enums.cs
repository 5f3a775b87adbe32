namespace MELVANIA
{
    /// <summary>
    /// The severity of a message sent through CLogger.
    /// </summary>
    public enum LogSeverityLevel
    {
        INFO,
        WARNING,
        ERROR_MF
    }

    /// <summary>
    /// The unit systems of the input and output. English is the imperial system by its other name.
    /// </summary>
    public enum EngineeringUnits
    {
        Imperial = 0,
        Metric = 1,
        [System.Xml.Serialization.XmlIgnore]
        English = Imperial
    }

    /// <summary>
    /// The kinds of quantity that MFireConfig converts between unit systems.
    /// </summary>
    public enum ConversionType
    {
        Temperature,
        Density,
        Pressure,
        Length,
        Area,
        Airflow,
        Resistance,
        FrictionFactor,
        ThermalDiffusivity,
        ThermalConductivity,
        CH4Production,
        CH4EmissionRateSurfArea,
        HeatInput,
        HeatPerCuFtO2,
        ContamPerCuFtO2,
        Concentration
    }

    /// <summary>
    /// The phases of a run: 1A validates, 1B validates again after the steady-state airflow, 2 is timed.
    /// </summary>
    public enum MFirePhase
    {
        MFire1A,
        MFire1B,
        MFire2
    }

    /// <summary>
    /// Values of Airway.Type that the events assign: a fan airway, and an airway holding a fire.
    /// </summary>
    public static class AirwayType
    {
        public const int Fan = 1;
        public const int Junction = 10;
    }

    /// <summary>
    /// The parameter that a setting event names.
    /// </summary>
    public enum SimulationParameter
    {
        None
    }

    /// <summary>
    /// The state of a simulation, created once with the configuration type.
    /// </summary>
    public class SimulationState
    {
    }
}
