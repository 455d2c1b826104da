using System.Collections.Specialized;

namespace ZenraRo
{
    /// <summary>
    /// Interface used to provide information based on header values
    /// </summary>
    public interface IRequestProcessor
    {
        /// <summary>
        /// Picks which information to return from the request header values.
        /// </summary>
        string GetInformation(NameValueCollection headers);
    }
}
