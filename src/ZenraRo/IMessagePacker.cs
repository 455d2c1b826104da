using System.Collections.Generic;

namespace ZenraRo
{
    /// <summary>
    /// Interface implementation to encode message or evidence
    /// </summary>
    public interface IMessagePacker
    {
        /// <summary>
        /// Adds a single titled entry to the message being built.
        /// </summary>
        void AddMessage(string title, string message);

        /// <summary>
        /// Adds a list of entries under one title.
        /// </summary>
        void AddListOfMessages(string arrayTitle, List<string> messageList);

        void AddFileNameAndLineNumber(string fileName, int lineNumber);

        /// <summary>
        /// Returns the encoded message and clears the pending data.
        /// </summary>
        string PopEncodedData();
    }
}
