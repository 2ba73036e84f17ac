using System;

namespace RENBEBEX.TalveVia.Types.DTOs
{
    public enum ReportType
    {
        FaceSheetReport,
        ResidentInfoReport,
        AllergyReport,
        CnaAssignements
    }

    /// <summary>
    /// A report PDF for one resident.
    /// </summary>
    [Serializable]
    public class ReportItem : WorkItem
    {
        public long ResidentID;
        public ReportType Type;
        public byte[] Data;
    }
}
