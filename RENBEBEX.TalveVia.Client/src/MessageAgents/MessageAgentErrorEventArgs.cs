/*
 * Carries the text of a message agent's error report and whether it is only a warning; the
 * single-argument constructor marks it as an error.
 */
using System;

namespace RENBEBEX.TalveVia.Client.MessageAgents
{
    public sealed class MessageAgentErrorEventArgs : EventArgs
    {
        public readonly string Text;
        public readonly bool IsWarning;

        public MessageAgentErrorEventArgs(string error, bool isWarning)
        {
            this.Text = error;
            this.IsWarning = isWarning;
        }

        public MessageAgentErrorEventArgs(string error)
            : this(error, false)
        { }
    }
}
