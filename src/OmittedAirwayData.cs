using System;
using System.Security.Permissions;
using System.Runtime.ExceptionServices;

namespace MELVANIA
{
    /// <summary>
    /// Contains information about omitted data on an airway.
    /// </summary>
    [Serializable]
    public class OmittedAirwayData
    {
        /// <summary>
        /// The airway belonging to the omitted data.
        /// </summary>
        public int AirwayNo;

        /// <summary>
        /// The temperature of the air.
        /// </summary>
        public double Temperature;

        /// <summary>
        /// The concentration of the fume.
        /// </summary>
        public double FumeConc;

        /// <summary>
        /// The concentration of methane.
        /// </summary>
        public double CH4Conc;
    }
}
