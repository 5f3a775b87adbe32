using System;
using System.Security.Permissions;
using System.Runtime.ExceptionServices;

namespace MELVANIA
{
    /// <summary>
    /// Contains information about an estimate of a parameter on an airway.
    /// </summary>
    [Serializable]
    public class Estimate
    {
        /// <summary>
        /// The airway belonging to the estimate.
        /// </summary>
        public int AirwayNo;

        /// <summary>
        /// The estimated recirculation concentration.
        /// </summary>
        public double EstimatedRecircConc;

        /// <summary>
        /// The estimated methane concentration.
        /// </summary>
        public double EstimatedCH4Conc;

        /// <summary>
        /// The estimated temperature.
        /// </summary>
        public double EstimatedTemperature;
    }
}
