using Torlatix.Connectors.Dms.ComFacade;
using System;

namespace Torlatix.Infrastructure.Logging
{
    /// <summary>
    /// Logging in the FlexiCapture Interface 
    /// </summary>
    internal class VeldaniaLog : Log
    {
        /// <summary>
        /// FlexiCapture engine message
        /// </summary>
        private TORLATIX.FlexiCapture.IProcessingCallback _callback;

        /// <summary>
        /// Every write goes straight to this callback, so it must not be null when a message is
        /// logged.
        /// </summary>
        public VeldaniaLog(TORLATIX.FlexiCapture.IProcessingCallback callback)
        {
            _callback = callback;
        }

        /// <summary>
        /// Writes a message to the log
        /// </summary>
        /// <param name="type">Message Type</param>
        /// <param name="message">The message</param>
        protected override void Write(MessageType type, string message)
        {
            // Only Error, Warning and Information reach the engine; any other message type is
            // dropped without notice.
            switch (type)
            {
                case MessageType.Error:
                    _callback.ReportError(message);
                    break;
                case MessageType.Warning:
                    _callback.ReportWarning(message);
                    break;
                case MessageType.Information:
                    _callback.ReportMessage(message);
                    break;
            }
        }
    }
}
