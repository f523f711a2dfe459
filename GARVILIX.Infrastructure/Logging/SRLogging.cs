using System;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using log4net;
using log4net.Config;
using log4net.Core;


namespace GARVILIX.Infrastructure.Logging
{
    public class SRLogging
    {
        /// <summary>
        /// One lock object guards lazy creation of the logger and every write, across all threads.
        /// </summary>
        private static readonly Object MsgLogLock = new Object();
        
        private static ILog _log;
        private static bool _logSwitch;

        /// <summary>
        /// Used to Initialize the log4Net.
        /// </summary>
        private static void InitializeLog4Net()
        {
            // Create environment Properties, for the log entries of every thread
            GlobalContext.Properties["ENV"] = "DEV";

            // Create logger Intialization
            _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

            // Configures log4net from the application configuration file. Until this runs, the
            // logger writes nothing.
            XmlConfigurator.Configure();
        }

        /// <summary>
        /// Used to log Service communication specific logs.
        /// </summary>
        /// <param name="logMessage">Log Message</param>
        /// <param name="ex">Exception if any</param>
        public static void LogServiceCommunication(string logMessage = "", Exception ex = null)
        {
            try
            {
                // Make it Thread safe
                lock (MsgLogLock)
                {
                    if (_log == null) InitializeLog4Net();

                    // Check logswitch On or OFF
                    _logSwitch = ConfigurationManager.AppSettings["logSwitch"].Equals("ON");
                    if (!_logSwitch) return;

                    // When an exception is given it is logged at Fatal with an empty message, and
                    // logMessage is ignored.
                    if (ex != null)
                    {
                        if (_log != null) _log.Fatal("", ex);
                    }
                    else
                    {
                        if (_log != null) _log.Info(logMessage);
                    }
                }

            }
            catch (Exception ex1)
            {

                // Failures inside logging are only traced and never rethrown to the caller.
                Trace.WriteLine("Exception during logging through log4net at " + DateTime.Now.ToString(CultureInfo.InvariantCulture) + ". Details: " + ex1.StackTrace);
            }
        }
    }
}
