/*
 * Holds one fan's input: the airway it sits in, a curve-fit method flag and a list of
 * airflow/pressure points, all serializable. It also carries internal [XmlIgnore] arrays and
 * counters as storage for curve-fitting work. Points are appended one at a time through AddData,
 * in call order. Dispose empties the point list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace MELVANIA
{
    /// <summary>
    /// Defines a mine fan from the data input file.
    /// </summary>
    public class Fan : IDisposable
    {
        public int AirwayNo;
        /// <summary>
        /// Stored independently of Data, and AddData leaves it unchanged.
        /// </summary>
        public int DataCount;

        /// <summary>
        /// The curve fit method.  If this value is set to zero, a 
        /// quadratic regression is used.  If this value is set to 1,
        /// a polynomial regression is used.
        /// </summary>
        public int CurveFittingMethod; 
        public List<FanDataPoint> Data;    // array of fan data points

        [XmlIgnore()]
        public bool AdjustedFanCurve;

        /// <summary>
        /// This field is public, so XmlIgnore is what keeps it out of the serialized output.
        /// </summary>
        [XmlIgnore()]
        public PolynomialFit FanRegression;

        [XmlIgnore()]
        internal double[] CurveCoefficients;

        [XmlIgnore()]
        internal double[] FlowPoints;

        [XmlIgnore()]
        internal int FittingOrder;

        [XmlIgnore()]
        internal double Efficiency;

        [XmlIgnore()]
        internal int IterationLimit;

        [XmlIgnore()]
        internal int PolynomialDegree;

        [XmlIgnore()]
        internal int ActiveIndex;

        [XmlIgnore()]
        internal double[] PressureCoefficients;
       
        [XmlIgnore()]
        internal int CurveIndex;

        [XmlIgnore()]
        internal int SampleCount;

        [XmlIgnore()]
        internal double[] FlowSamples;

        [XmlIgnore()]
        internal double[] PressureSamples;

        [XmlIgnore()]
        internal double[] Residuals;

        [XmlIgnore()]
        internal double[] FittedPressures;

        [XmlIgnore()]
        internal double[] FittedFlows;

        /// <summary>
        /// This jagged array is null until other code allocates each row.
        /// </summary>
        [XmlIgnore()]
        internal double[][] CovarianceMatrix;

        [XmlIgnore()]
        internal double PressureSlope;

        [XmlIgnore()]
        internal int IterationCount;

        [XmlIgnore()]
        internal int AirwayIndex;

        public Fan()
        {
            // Creating the list here lets AddData append to a freshly constructed Fan without a
            // null check.
            Data = new List<FanDataPoint>();
        }

        /// <summary>
        /// No validation is done, so duplicates, negatives and any order are stored as given. For
        /// example, AddData(10, 2) then AddData(5, 3) leaves Data[0] at flow 10.
        /// </summary>
        public void AddData(double airFlowData, double pressureData)
        {
            FanDataPoint newFan = new FanDataPoint();
            newFan.AirFlowData = airFlowData;
            newFan.PressureData = pressureData;
            Data.Add(newFan);
        }

        #region IDisposable Methods
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The null check covers a Data list replaced with null after construction. Clear
            // removes the points without disposing each FanDataPoint.
            if (disposing)
            {
                //*** dispose of any managed resources.
                if (Data != null)
                    Data.Clear();
                var disposableListData = Data as IDisposable;
                if (disposableListData != null)
                    disposableListData.Dispose();
            }
        }
        #endregion
    }
}
