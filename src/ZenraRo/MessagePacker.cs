using System.Collections.Generic;
using CommonUtilities;

namespace ZenraRo
{
    /// <summary>
    /// Implementation of IMessagePacker that keeps the message as lines joined by "\n"
    /// </summary>
    public class MessagePacker : IMessagePacker
    {
        private readonly IEncoderDecoder encoderDecoder;

        private readonly List<string> lines = new List<string>();

        /// <summary>
        /// Constructor to set the encoder of the packed message
        /// </summary>
        public MessagePacker(IEncoderDecoder encoderDecoder)
        {
            this.encoderDecoder = encoderDecoder;
        }

        /// <summary>
        /// Adds the line "title: message"
        /// </summary>
        public void AddMessage(string title, string message)
        {
            lines.Add(title + ": " + message);
        }

        /// <summary>
        /// Adds the line "arrayTitle: count", then each message on its own line after two spaces
        /// </summary>
        public void AddListOfMessages(string arrayTitle, List<string> messageList)
        {
            AddMessage(arrayTitle, messageList.Count.ToString());
            foreach (string message in messageList)
            {
                lines.Add("  " + message);
            }
        }

        /// <summary>
        /// Adds the line "file: fileName:lineNumber"
        /// </summary>
        public void AddFileNameAndLineNumber(string fileName, int lineNumber)
        {
            AddMessage("file", fileName + ":" + lineNumber);
        }

        /// <summary>
        /// Returns the Base64 of the lines added so far and clears them
        /// </summary>
        public string PopEncodedData()
        {
            string data = encoderDecoder.ConvertToBase64(string.Join("\n", lines));
            lines.Clear();
            return data;
        }
    }
}
