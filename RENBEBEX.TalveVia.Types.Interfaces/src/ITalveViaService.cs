using System;

using RENBEBEX.TalveVia.Types.DTOs;

namespace RENBEBEX.TalveVia.Types.Interfaces
{
    /// <summary>
    /// The work item queue that the TalveVia server keeps for each appliance.
    /// </summary>
    [ServiceInterface("TalveViaService.rem")]
    public interface ITalveViaService
    {
        /// <summary>
        /// The appliance's next pending work item, or null when none is left.
        /// </summary>
        WorkItem GetNextWorkItem(long applianceID);

        void CompleteWorkItem(long applianceID, long workItemID);

        void LogWorkItemError(long applianceID, long workItemID, string error);
    }
}
