using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Web;

namespace ZenraRo
{
    /// <summary>
    /// Implementation of IInformationGatherer that reads the site and the current request
    /// </summary>
    public class InformationGatherer : IInformationGatherer
    {
        private readonly IServerConfigInformationGetter serverConfigInformationGetter;

        /// <summary>
        /// Constructor to set the getter of the asp.net configuration alerts
        /// </summary>
        public InformationGatherer(IServerConfigInformationGetter serverConfigInformationGetter)
        {
            this.serverConfigInformationGetter = serverConfigInformationGetter;
        }

        /// <summary>
        /// Returns every file of the site as a URL from the application's root, sorted ordinally
        /// </summary>
        public List<string> GetServerFileList()
        {
            string root = Path.GetFullPath(HttpRuntime.AppDomainAppPath).TrimEnd(Path.DirectorySeparatorChar);
            var files = new List<string>();
            foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
            {
                files.Add(file.Substring(root.Length).Replace(Path.DirectorySeparatorChar, '/'));
            }

            files.Sort(StringComparer.Ordinal);
            return files;
        }

        /// <summary>
        /// Returns the alert codes of the asp.net configuration
        /// </summary>
        public List<string> GetAspectsConfigList()
        {
            return serverConfigInformationGetter.GetServerConfigurations();
        }

        /// <summary>
        /// True when the script that handles the request is not the one the URL names
        /// </summary>
        public bool IsScriptNameDifferentFromDefault()
        {
            HttpRequest request = HttpContext.Current.Request;
            return request.FilePath != request.RawUrl.Split('?')[0];
        }

        /// <summary>
        /// Returns the physical path of the script that handles the request
        /// </summary>
        public string GetScriptPath()
        {
            return HttpContext.Current.Request.PhysicalPath;
        }

        /// <summary>
        /// Returns the virtual path of the script that handles the request
        /// </summary>
        public string GetScriptName()
        {
            return HttpContext.Current.Request.FilePath;
        }

        /// <summary>
        /// Returns the query string of the request without "?"
        /// </summary>
        public string GetScriptQuery()
        {
            return HttpContext.Current.Request.Url.Query.TrimStart('?');
        }

        /// <summary>
        /// Returns the line in the script file of the innermost frame of the request's error, or 0
        /// </summary>
        public int GetLineNumber()
        {
            Exception error = HttpContext.Current.Error;
            if (error == null)
            {
                return 0;
            }

            string scriptPath = GetScriptPath();
            foreach (StackFrame frame in new StackTrace(error.GetBaseException(), true).GetFrames() ?? new StackFrame[0])
            {
                if (string.Equals(frame.GetFileName(), scriptPath, StringComparison.OrdinalIgnoreCase))
                {
                    return frame.GetFileLineNumber();
                }
            }

            return 0;
        }
    }
}
