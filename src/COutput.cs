/*
 * Relays output text to OnOutputReceived subscribers and builds a data report by appending text to
 * one static string. SendDataReport publishes that string to OnDataReportReceived and then empties
 * it.
 */
using System;

namespace MELVANIA
{
    public delegate void OutputEventHandler(String message);

    public class COutput
    {
        // Singleton instance
        private static COutput mInstance = null;
        private static String DataReport;
        public event OutputEventHandler OnOutputReceived;
        public event OutputEventHandler OnDataReportReceived;

        private COutput() {}


        public static COutput Instance()
        {
            if (mInstance == null)
            {
                mInstance = new COutput();
                // This reset runs only on the first Instance call, so text added by OutData before
                // any call that reaches Instance is dropped here.
                DataReport = "";
            }
            return mInstance;
        }

        public static void OutMsg(String message)
        {
            OutputEventHandler handler = COutput.Instance().OnOutputReceived;
            if (handler != null)
            {
                handler(message);
            }
        }

        public static void OutData(String message)
        {
            DataReport += message;
        }

        public static void ClearDataReport()
        {
            DataReport = "";
        }

        public static void SendDataReport()
        {
            CLogger.LogMsg(LogSeverityLevel.INFO, "Publishing data report");
            OutputEventHandler handler;
            String message = DataReport;           
            handler = COutput.Instance().OnDataReportReceived;
            if (handler != null)
            {
                handler(message);
            }
            // Emptying after publishing means each report carries only text appended since the
            // last send or clear.
            DataReport = "";
        }
    }
}
