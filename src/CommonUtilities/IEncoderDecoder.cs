namespace CommonUtilities
{
    /// <summary>
    /// Interface implementation of Message Encoder and Decoder
    /// </summary>
    public interface IEncoderDecoder
    {
        /// <summary>
        /// Encode the string to Base64String
        /// </summary>
        string ConvertToBase64(string stringToConvert);

        /// <summary>
        /// Converts Base64String to normal string
        /// </summary>
        string ConvertFrom64(string encodedData);

        /// <summary>
        /// Converts to MD5 hash string
        /// </summary>
        string ConvertToMD5Hash(string stringToConvert);
    }
}
