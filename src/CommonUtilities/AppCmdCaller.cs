using System;
using System.Diagnostics;

namespace CommonUtilities
{
    /// <summary>
    /// Implementation of IAppCmdCaller that runs IIS's AppCmd.exe and returns what it prints
    /// </summary>
    public class AppCmdCaller : IAppCmdCaller
    {
        /// <summary>
        /// Returns an Xml of all the sites on server
        /// </summary>
        public string GetSitesInXmlFormat()
        {
            return RunAppCmd(null, "list site /xml");
        }

        /// <summary>
        /// returns an Xml of current applicationHost.config running on site
        /// </summary>
        public string GetConfigInXmlFormat()
        {
            return RunAppCmd(null, "list config /xml");
        }

        /// <summary>
        /// recycles the application pool
        /// </summary>
        public string RecycleAppPool(string sitePath, string appPoolName)
        {
            return RunAppCmd(sitePath, "recycle apppool /apppool.name:\"" + appPoolName + "\"");
        }

        /// <summary>
        /// Stops the application pool
        /// </summary>
        public string StopAppPool(string sitePath, string appPoolName)
        {
            return RunAppCmd(sitePath, "stop apppool /apppool.name:\"" + appPoolName + "\"");
        }

        /// <summary>
        /// Starts the application pool
        /// </summary>
        public string StartAppPool(string sitePath, string appPoolName)
        {
            return RunAppCmd(sitePath, "start apppool /apppool.name:\"" + appPoolName + "\"");
        }

        /// <summary>
        /// Returns the runtime version configured for the named application pool.
        /// </summary>
        public string GetRuntimeVersion(string sitePath, string appPoolName)
        {
            return GetAppPoolAttribute(sitePath, appPoolName, "managedRuntimeVersion");
        }

        /// <summary>
        /// True when the named pool runs in integrated pipeline mode.
        /// </summary>
        public bool IsAppPoolIntegrated(string sitePath, string appPoolName)
        {
            string mode = GetAppPoolAttribute(sitePath, appPoolName, "managedPipelineMode");
            return mode.Equals("Integrated", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Determines the AppCmd.exe path, with the environment variables expanded when expand is true
        /// </summary>
        public string GetAppCmdPath(bool expand = true)
        {
            string path = @"%windir%\system32\inetsrv\appcmd.exe";
            return expand ? Environment.ExpandEnvironmentVariables(path) : path;
        }

        /// <summary>
        /// Returns the named pool's attribute as AppCmd lists it, trimmed
        /// </summary>
        private string GetAppPoolAttribute(string sitePath, string appPoolName, string attribute)
        {
            return RunAppCmd(sitePath, "list apppool \"" + appPoolName + "\" /text:" + attribute).Trim();
        }

        /// <summary>
        /// Runs AppCmd in the folder workingDirectory, or the current one when it is null, and returns what it printed
        /// </summary>
        private string RunAppCmd(string workingDirectory, string arguments)
        {
            var startInfo = new ProcessStartInfo(GetAppCmdPath(), arguments);
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            if (workingDirectory != null)
            {
                startInfo.WorkingDirectory = workingDirectory;
            }

            using (Process process = Process.Start(startInfo))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }
    }
}
