namespace CommonUtilities
{
    /// <summary>
    /// Interface to call AppCmd and return its output to be used by other classes
    /// </summary>
    public interface IAppCmdCaller
    {
        /// <summary>
        /// Returns an Xml of all the sites on server
        /// </summary>
        string GetSitesInXmlFormat();

        /// <summary>
        /// returns an Xml of current applicationHost.config running on site
        /// </summary>
        string GetConfigInXmlFormat();

        /// <summary>
        /// recycles the application pool
        /// </summary>
        string RecycleAppPool(string sitePath, string appPoolName);

        /// <summary>
        /// Stops the application pool
        /// </summary>
        string StopAppPool(string sitePath, string appPoolName);      
   
        /// <summary>
        /// Starts the application pool
        /// </summary>
        string StartAppPool(string sitePath, string appPoolName);      

        /// <summary>
        /// Returns the runtime version configured for the named application pool.
        /// </summary>
        string GetRuntimeVersion(string sitePath, string appPoolName);            

        /// <summary>
        /// True when the named pool runs in integrated pipeline mode.
        /// </summary>
        bool IsAppPoolIntegrated(string sitePath, string appPoolName);      

        /// <summary>
        /// Determines the AppCmd.exe path
        /// </summary>
        string GetAppCmdPath(bool expand = true);      
    } 
}
