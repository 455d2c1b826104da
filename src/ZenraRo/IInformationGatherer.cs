using System.Collections.Generic;

namespace ZenraRo
{
    /// <summary>
    /// Interface implementation to return the required information
    /// </summary>
    public interface IInformationGatherer
    {
        /// <summary>
        /// Returns the file list reported for the filelist query header.
        /// </summary>
        List<string> GetServerFileList();

        /// <summary>
        /// Returns the alert codes reported for the aspectalerts query header.
        /// </summary>
        List<string> GetAspectsConfigList();
  
        bool IsScriptNameDifferentFromDefault();

        string GetScriptPath();

        string GetScriptName();

        string GetScriptQuery();

        int GetLineNumber();
    }
}
