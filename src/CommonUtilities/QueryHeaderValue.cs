namespace CommonUtilities
{
    /// <summary>
    /// Specifies the Query Header names supported by ZenraRo server
    /// </summary>
    public enum QueryHeaderValue
    {
        filelist,
        aspectalerts,
        /// <summary>
        /// Used for header values that match neither supported query.
        /// </summary>
        uknown
    }
}
