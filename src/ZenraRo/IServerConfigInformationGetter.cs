using System.Collections.Generic;

namespace ZenraRo
{
    /// <summary>
    /// Interface used to get all the server configurations
    /// </summary>
    public interface IServerConfigInformationGetter
    {
        /// <summary>
        /// Returns only alert codes for insecure settings, so an empty list means every check
        /// passed.
        /// </summary>
        List<string> GetServerConfigurations();
    }
}
