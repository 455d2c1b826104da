using System;
using System.Configuration;
using System.IO;
using System.Web;

namespace ZenraRo
{
    /// <summary>
    /// Implementation of ISensorConfiguration using the dll configuration file
    /// </summary>
    public class SensorConfiguration : ISensorConfiguration
    {
        /// <summary>
        /// Opened once in the constructor; the getters below read this snapshot, so later edits to
        /// the file need a new instance.
        /// </summary>
        private Configuration dllConfig;

        /// <summary>
        /// Constructor to set the dllConfig to dll configuration
        /// </summary>
        public SensorConfiguration()
        {
            var map = new ExeConfigurationFileMap();
            map.ExeConfigFilename = GetConfigurationFilePath();
            // OpenMappedExeConfiguration does not require the file to exist, so construction still
            // succeeds when it is absent; IsZenraRoValid reports that case.
            dllConfig = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
        }

        /// <summary>
        /// Return ZenraRo.dll.config full path
        /// </summary>
        public string GetConfigurationFilePath()
        {
            return Path.Combine(HttpRuntime.AppDomainAppPath, "ZenraRo.dll.config");
        }

        /// <summary>
        /// Return the log name
        /// </summary>
        public string GetLogName()
        {
            var logName = "UnidentifiedSite";
            // Trimming backslashes first keeps a trailing separator from producing an empty last
            // segment, e.g. "C:\\inetpub\\My Site\\" gives three segments.
            string[] segments = HttpRuntime.AppDomainAppPath.Trim(new Char[] { '\\' }).Split(new Char[] { '\\' });

            // Three or more segments use the last two, so "C:\\inetpub\\My Site" becomes
            // "inetpub_My_Site". Exactly two segments keep "UnidentifiedSite".
            if (segments != null && segments.Length > 2)
            {
                logName = segments[segments.Length - 2] + "_" + segments[segments.Length - 1];
            }
            else if (segments != null && 1 == segments.Length)
            {
                logName = segments[0];
            }

            // Spaces are replaced so the result can be used as a single log name token.
            logName = logName.Replace(" ", "_");
            return logName;
        }

        /// <summary>
        /// Get Data1 configuration
        /// </summary>
        public string GetData1()
        {
            var data1 = dllConfig.AppSettings.Settings["Data1"];
            return data1 == null ? null : data1.Value;
        }

        /// <summary>
        /// Get LoggingEnabled configuration
        /// </summary>
        public bool IsLoggingEnabled()
        {
            bool loggingEnabled = false;
            try
            {
                if (dllConfig != null && dllConfig.AppSettings.Settings["LoggingEnabled"] != null)
                {
                    // A value that is not "true" or "false" leaves loggingEnabled false, so
                    // logging stays off unless explicitly enabled.
                    bool.TryParse(dllConfig.AppSettings.Settings["LoggingEnabled"].Value, out loggingEnabled);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("There was a problem getting Sensor configuration", ex);
            }

            return loggingEnabled;
        }

        /// <summary>
        /// Checks if sensor has a valid configuration file
        /// </summary>
        /// <returns>bool</returns>
        public bool IsZenraRoValid()
        {
            return File.Exists(GetConfigurationFilePath());
        }
    }
}
