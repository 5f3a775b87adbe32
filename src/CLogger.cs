/*
 * Timestamps log text and raises it, with its severity, through the OnLogReceived event of one
 * shared CLogger instance. Callers use the static LogMsg overloads. The sendToOutput overload also
 * forwards the raw text to COutput.OutMsg, and the exception overload raises two events.
 */
using System;
using System.Collections.Concurrent;

namespace MELVANIA
{
    public delegate void LogEventHandler(LogSeverityLevel severity, String message);

    public class CLogger
    {
        private static CLogger mInstance = null;
        public event LogEventHandler OnLogReceived;

        private CLogger() { }

        public static CLogger Instance()
        {
            if (mInstance == null)
            {
                mInstance = new CLogger();
            }
            return mInstance;
        }

		/// <summary>
		/// Logs first, then sends the message to COutput without the timestamp that the logged copy
		/// carries.
		/// </summary>
		public static void LogMsg(LogSeverityLevel severity, String message, Boolean sendToOutput)
        {
            LogMsg(severity, message);
            if (sendToOutput)
            {
                COutput.OutMsg(message);
            }
        }

		public static void LogMsg(LogSeverityLevel severity, String message)
        {
            LogEventHandler handler;
            LogEventHandler handlerError;

            // The prefix is local time as year/month/day and 24-hour time to milliseconds, then
            // one space, then the message.
            String formatted = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff") + " " + message;
            // Copying the event into a local before the null check means a subscriber removed
            // between the check and the call cannot leave a null delegate to invoke.
            handler = CLogger.Instance().OnLogReceived;
            // An error reaches the handler once, below.
            if (handler != null && severity != LogSeverityLevel.ERROR_MF)
            {
                
                handler(severity, formatted);
            }
            if (severity == LogSeverityLevel.ERROR_MF)
            {
                String formattedError = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff") + " " + message;
                handlerError = CLogger.Instance().OnLogReceived;
                if (handlerError != null)
                {
                    
                    handlerError(LogSeverityLevel.ERROR_MF, formattedError);
                }
            }
        }

		public static void LogMsg(LogSeverityLevel severity, Exception ex)
        {
            LogEventHandler handler, handlerStackTrace;
            
            String formatted = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff") + " " + ex.Message + "\r\n";
            
            handler = CLogger.Instance().OnLogReceived;
            if (handler != null)
            {
                handler(severity, formatted);
            }

            // The stack trace goes out raw, with no timestamp, as a second event after the
            // message; it is null for an exception that was never thrown.
            String formattedStackTrace = ex.StackTrace;
            handlerStackTrace = CLogger.Instance().OnLogReceived;
            if (handlerStackTrace != null)
            {
                handlerStackTrace(severity, formattedStackTrace);
            }
        }
    }
}
