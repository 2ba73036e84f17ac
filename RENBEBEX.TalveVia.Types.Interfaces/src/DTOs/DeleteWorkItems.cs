/*
 * Serializable work item classes where the class itself names what the delete covers and the
 * fields hold only the IDs of its target. The two classes without fields apply to everything of
 * their scope.
 */
using System;

namespace RENBEBEX.TalveVia.Types.DTOs
{
    /// <summary>
    /// SerializableAttribute is not inherited, so each subclass must repeat it to cross binary
    /// remoting alongside WorkItem.
    /// </summary>
    [Serializable]
    public class DeleteAllWorkItem : WorkItem
    {
    }

    [Serializable]
    public class UserDeleteAllWorkItem : WorkItem
    {
    }

    [Serializable]
    public class UserDeleteWorkItem : WorkItem
    {
        public long UserID;
    }

    [Serializable]
    public class ResidentDeleteWorkItem : WorkItem
    {
        public long ResidentID;
    }

    /// <summary>
    /// OrderType names the kind: MedicationOrder, RehabOrder, RehabClarificationOrder or GenericOrder.
    /// </summary>
    [Serializable]
    public class OrderDeleteWorkItem : WorkItem
    {
        public long ResidentID;
        public long OrderID;
        public string OrderType;
    }

    [Serializable]
    public class AdminRecordDeleteWorkItem : WorkItem
    {
        public long ResidentID;
        public long AdministrationRecordID;
    }

    [Serializable]
    public class RehabTreatmentDeleteWorkItem : WorkItem
    {
        public long ResidentID;
        public long RehabTreatmentID;
    }
}
