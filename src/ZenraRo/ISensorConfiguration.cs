namespace ZenraRo
{
    /// <summary>
    /// Interface implementation to get sensor configuration related data
    /// </summary>
    public interface ISensorConfiguration
    {
        /// <summary>
        /// Read from the Data1 key of the sensor's own settings file.
        /// </summary>
        string GetData1();
        
        string GetConfigurationFilePath();
        
        string GetLogName();

        bool IsLoggingEnabled();

        /// <summary>
        /// True when the settings file exists beside the site.
        /// </summary>
        bool IsZenraRoValid();
    }
}
