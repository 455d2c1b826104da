/*
 * Checks the caller's password, then builds an answer from the information gatherer and returns it
 * Base64-packed, or null when the caller is turned away. The password header must match the MD5 of
 * Data1, and the queries header must be non-empty. Each query adds its lines to the shared message
 * packer in the order asked, followed by the script name and query and then the error's file and
 * line where these apply. PopEncodedData both encodes and clears those lines, so each answer holds
 * only one request's lines.
 */
using System;
using System.Collections.Specialized;
using CommonUtilities;

namespace ZenraRo
{
    /// <summary>
    /// Implementation of IRequestProcessor that answers the queries of the ZenraRo server
    /// </summary>
    public class RequestProcessor : IRequestProcessor
    {
        private readonly IInformationGatherer informationGatherer;

        private readonly IMessagePacker messagePacker;

        private readonly ISensorConfiguration sensorConfiguration;

        private readonly IEncoderDecoder encoderDecoder;

        /// <summary>
        /// Constructor to set the classes the answer is gathered, packed and checked with
        /// </summary>
        public RequestProcessor(IInformationGatherer informationGatherer, IMessagePacker messagePacker, ISensorConfiguration sensorConfiguration, IEncoderDecoder encoderDecoder)
        {
            this.informationGatherer = informationGatherer;
            this.messagePacker = messagePacker;
            this.sensorConfiguration = sensorConfiguration;
            this.encoderDecoder = encoderDecoder;
        }

        /// <summary>
        /// Returns the encoded answer to the ZenraRo-Queries header, or null when the
        /// ZenraRo-Password header is missing or wrong, Data1 is missing or no query is asked
        /// </summary>
        public string GetInformation(NameValueCollection headers)
        {
            // A missing password header ends the call before any configuration is read.
            string password = headers["ZenraRo-Password"];
            if (password == null)
            {
                return null;
            }

            string data1 = sensorConfiguration.GetData1();
            // The header must be the MD5 of Data1 as 32 hex digits, in either case; a missing
            // Data1 turns every caller away.
            if (data1 == null || !password.Equals(encoderDecoder.ConvertToMD5Hash(data1), StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            string queries = headers["ZenraRo-Queries"];
            // With no queries nothing is packed, so no answer header is sent.
            if (string.IsNullOrEmpty(queries))
            {
                return null;
            }

            // "filelist;aspectalerts" gives two queries answered in that order; an empty piece, as
            // from a trailing ";", is not a defined name and becomes "uknown: ".
            foreach (string query in queries.Split(';'))
            {
                // The name must match exactly, case included, so "FileList" counts as unknown.
                var queryValue = Enum.IsDefined(typeof(QueryHeaderValue), query) ? (QueryHeaderValue)Enum.Parse(typeof(QueryHeaderValue), query) : QueryHeaderValue.uknown;
                switch (queryValue)
                {
                    case QueryHeaderValue.filelist:
                        messagePacker.AddListOfMessages("filelist", informationGatherer.GetServerFileList());
                        break;
                    case QueryHeaderValue.aspectalerts:
                        messagePacker.AddListOfMessages("aspectalerts", informationGatherer.GetAspectsConfigList());
                        break;
                    default:
                        messagePacker.AddMessage("uknown", query);
                        break;
                }
            }

            // Placed after the queries, so these lines end the answer.
            if (informationGatherer.IsScriptNameDifferentFromDefault())
            {
                messagePacker.AddMessage("scriptname", informationGatherer.GetScriptName());
                messagePacker.AddMessage("scriptquery", informationGatherer.GetScriptQuery());
            }

            // Zero means there was no error or no stack frame in the script file, and then no file
            // line is added.
            int lineNumber = informationGatherer.GetLineNumber();
            if (lineNumber > 0)
            {
                messagePacker.AddFileNameAndLineNumber(informationGatherer.GetScriptPath(), lineNumber);
            }

            return messagePacker.PopEncodedData();
        }
    }
}
