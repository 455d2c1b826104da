using System;
using System.Security.Cryptography;
using System.Text;

namespace CommonUtilities
{
    /// <summary>
    /// Implementation of IEncoderDecoder over UTF-8 text
    /// </summary>
    public class EncoderDecoder : IEncoderDecoder
    {
        /// <summary>
        /// Encode the string to Base64String
        /// </summary>
        public string ConvertToBase64(string stringToConvert)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(stringToConvert));
        }

        /// <summary>
        /// Converts Base64String to normal string
        /// </summary>
        public string ConvertFrom64(string encodedData)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(encodedData));
        }

        /// <summary>
        /// Converts to MD5 hash string of 32 lower-case hex digits
        /// </summary>
        public string ConvertToMD5Hash(string stringToConvert)
        {
            using (var md5 = MD5.Create())
            {
                var hash = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(stringToConvert)))
                {
                    hash.Append(b.ToString("x2"));
                }

                return hash.ToString();
            }
        }
    }
}
