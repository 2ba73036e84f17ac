using System;

namespace RENBEBEX.TalveVia.Types.DTOs
{
    /// <summary>
    /// One unit of work that the TalveVia server queues for an appliance.
    /// </summary>
    [Serializable]
    public abstract class WorkItem
    {
        public long ID;
    }

    /// <summary>
    /// The server asks the appliance to use another URL root for its later calls.
    /// </summary>
    [Serializable]
    public class UpdateTalveViaURLWorkItem : WorkItem
    {
        public string TalveViaDirectory;
    }
}
