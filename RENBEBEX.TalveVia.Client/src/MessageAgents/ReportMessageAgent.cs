/*
 * Writes the PDF bytes of a ReportItem into the resident's Forms folder under the data root,
 * choosing the file name from the report type. Any existing file at that path is deleted first, so
 * the new bytes replace it completely.
 */
using System;
using System.IO;

using RENBEBEX.TalveVia.Types.DTOs;

namespace RENBEBEX.TalveVia.Client.MessageAgents
{
    public sealed class ReportMessageAgent : MessageAgent
    {
        #region CONSTANTS


        /// <summary>
        /// Argument 0 is the report type name and argument 1 the resident ID, e.g. MedicationAdministrationRecord
        /// and 42 give Residents\42\Forms\MedicationAdministrationRecord-42.pdf.
        /// </summary>
        private const string ADMIN_RECORD_FORM_PATH = @"Residents\{1:D}\Forms\{0}-{1:D}.pdf";
        /// <summary>
        /// One argument, the resident ID, is used twice: resident 42 gives
        /// Residents\42\Forms\CNAAssignments-42.pdf.
        /// </summary>
        private const string CNA_ASSIGNMENTS_FORM_PATH = @"Residents\{0:D}\Forms\CNAAssignments-{0:D}.pdf";

        #endregion

        public override void ProcessWorkItem(WorkItem workItem)
        {
            // A direct cast, so a work item of any other type throws InvalidCastException.
            ReportItem item = (ReportItem)workItem;

            string filePath;
            switch (item.Type)
            {
                // The three administration record types share one template, with the enum member's
                // name as the file name prefix.
                case ReportType.MedicationAdministrationRecord:
                case ReportType.TreatmentAdministrationRecord:
                case ReportType.AncillaryAdministrationRecord:
                    filePath = string.Format(
                        ADMIN_RECORD_FORM_PATH,
                        item.Type.ToString(),
                        item.ResidentID
                    );
                    break;

                case ReportType.CnaAssignements:
                    filePath = string.Format(CNA_ASSIGNMENTS_FORM_PATH, item.ResidentID);
                    break;

                // Any other report type is rejected before a directory or file is touched.
                default:
                    throw new NotSupportedException(
                        string.Format("Unknown ReportType {0}", item.Type.ToString())
                   );
            }

            // The relative path's backslashes become this system's separator.
            filePath = Path.Combine(DataRootPath, filePath.Replace('\\', Path.DirectorySeparatorChar));
            EnsureDirectory(filePath);
            // Without this delete, FileMode.OpenOrCreate would overwrite only the start of a
            // longer old file and leave its tail after the new data.
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }

            using (FileStream output = new FileStream(filePath, FileMode.OpenOrCreate))
            {
                output.Write(item.Data, 0, item.Data.Length);
            }
        }
    }
}
