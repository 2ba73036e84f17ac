/*
 * Declares the callback signature for error events, passing the MessageAgent that raised the error
 * and its error arguments.
 */
using RENBEBEX.TalveVia.Client.Communications;
using RENBEBEX.TalveVia.Types.DataTypes;
using RENBEBEX.TalveVia.Types.DTOs;
using RENBEBEX.TalveVia.Client.Data;

namespace RENBEBEX.TalveVia.Client.MessageAgents
{
    #region DELEGATES

    public delegate void MessageAgentErrorEventHandler(MessageAgent sender, MessageAgentErrorEventArgs e);

    #endregion
}
