/*
 * A work item that carries one report's raw bytes in Data, together with the resident it belongs
 * to and its ReportType.
 */
using System;

namespace RENBEBEX.TalveVia.Types.DTOs
{
    public enum ReportType
    {
        MedicationAdministrationRecord,
        TreatmentAdministrationRecord,
        AncillaryAdministrationRecord,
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
