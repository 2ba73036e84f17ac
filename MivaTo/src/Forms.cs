/*
 * Page that lets a user download pre-generated PDF forms, either for one resident or for every
 * resident of a unit. The unit and resident drop-downs are fed from XML data sources, and changing
 * the unit refilters and rebinds the resident list. Each selection change checks whether any
 * matching PDF exists on disk and shows a label when none does. The run button does nothing while
 * that label is visible. A single form is streamed as a PDF, while several forms are copied into a
 * temporary folder, zipped, streamed and then deleted.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using DomainModel.Core.Common;
using System.Collections;
using System.IO;
using System.Xml;
using MivaTo.Enums;
using DomainModel.Core.Common.Utility.Zip;
using ZenleZa.WebControls;

namespace MivaTo {
    public class Forms : BaseTalveViaWebPage {
        protected XmlDataSource UnitDataList;
        protected XmlDataSource ResidentIndexList;
        protected Panel pnlFormGeneration;
        protected UpdatePanel UpdatePanelForms;
        protected DropDownList ddlUnits;
        protected DropDownList ddlResidents;
        protected DropDownList ddlReports;
        protected Label lblFileDoesNotExist;
        protected ImageButton btnRun;
        protected UpdateProgress UpdateProgressMain;
        protected UpdateProgressOverlayExtender UpdateProgressOverlayExtender1;

        protected override UserPermission PermissionRequired { get { return UserPermission.CanCreateForms; } }

        /// <summary>
        /// Report choices: the integer value is what the report drop-down stores, and All stands
        /// for every other member.
        /// </summary>
        private enum FormType { 
            [EnumDisplayTextAttribute("All")] All = 0,
            [EnumDisplayTextAttribute("CNA Assignments")] CNAAssignments = 1,
            [EnumDisplayTextAttribute("Medication Administration Record")] MedicationAdminRecord = 2,
            [EnumDisplayTextAttribute("Treatment Administration Record")] TreatmentAdminRecord = 3,
            [EnumDisplayTextAttribute("Ancillary Administration Record")] AncillaryAdminRecord = 4
        }

        protected override void OnInit(EventArgs e) {
            // call the base function
            base.OnInit(e);


            // Names are sorted alphabetically before they are added, so the list order is All,
            // AncillaryAdminRecord, CNAAssignments, MedicationAdminRecord, TreatmentAdminRecord,
            // whatever the numeric values are.
            ArrayList lsReportTypes = new ArrayList(Enum.GetNames(typeof(FormType)));
            lsReportTypes.Sort();

            foreach (string reportName in lsReportTypes)
            {
                FormType formType = (FormType)Enum.Parse(typeof(FormType), reportName);
                // Each item shows the attribute's display text and carries the enum's integer as
                // its value, e.g. "CNA Assignments" with value "1"; the handlers later convert
                // that value back with Convert.ToInt32.
                this.ddlReports.Items.Add(
                    new ListItem(EnumDisplayTextAttribute.GetEnumDisplayText(formType), 
                        ((int)formType).ToString()));
            }
        }
        /// <summary>
        /// Data files and the unit XPath are reassigned on every request, before any binding
        /// happens.
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            // call the base function
            base.OnLoad(e);

            // hook up the forms
            XmlDataSourceHelper.SetDataSource(ResidentIndexList, null, DataType.ResidentIndex);
            XmlDataSourceHelper.SetDataSource(UnitDataList, null, DataType.UnitList);

            // filter the data source dynamically
            XmlDataSourceHelper.FilterUnitListByUser(UnitDataList, this.Session["UserName"].ToString());

            // on initial load, the items are not bound.  We have to databind for them to filter
            // correctly at the time the user first accesses the reports.
            if (this.ddlUnits.Items.Count == 0) {
                this.ddlUnits.DataBind();
                XmlDataSourceHelper.FilterResidentIndexByUnit(
                    ResidentIndexList,
                    this.ddlUnits.SelectedValue);
                this.ddlResidents.DataBind();
            }
        }

        // occurs when the user clicks the button
        protected void btnRun_Click(object sender, ImageClickEventArgs e) {
            // A visible label means the last check found no matching PDF, so no download is
            // attempted.
            if (lblFileDoesNotExist.Visible) { return; }
            SendPDFsToClient();
        }

        // occurs when the user selects a different unit
        protected void ddlUnits_SelectedIndexChanged(object sender, EventArgs e) {
            // An empty value falls back to the first unit, binding the list first if it has no
            // items. If the list is still empty, unitName stays empty and the filter then matches
            // only residents whose unit attribute is empty.
            string unitName = this.ddlUnits.SelectedValue;
            if (unitName == string.Empty) { 
                if (this.ddlUnits.Items.Count == 0) { this.ddlUnits.DataBind(); }
                if (this.ddlUnits.Items.Count > 0) {
                    unitName = this.ddlUnits.Items[0].Value;
                }
            }
            // need to filter the xpath for residents based on the unit
            XmlDataSourceHelper.FilterResidentIndexByUnit(
                    ResidentIndexList,
                    unitName);

            // kick off a databind to reload the values for the resident drop down
            this.ddlResidents.DataBind();
            // Rechecked here because the resident list has just been rebound.
            CheckLabelNoFileExistsVisible();
        }

        // occurs when the user changes the report type
        protected void ddlReports_SelectedIndexChanged(object sender, EventArgs e) {
            CheckLabelNoFileExistsVisible();
        }

        protected void ddlResidents_SelectedIndexChanged(object sender, EventArgs e) {
            CheckLabelNoFileExistsVisible();
        }

        /// <summary>
        /// An empty resident value means the whole unit is selected, so the label shows only when
        /// no resident in that unit has a matching form.
        /// </summary>
        private void CheckLabelNoFileExistsVisible() { 
            if (this.ddlResidents.SelectedValue != string.Empty) {
                this.lblFileDoesNotExist.Visible = 
                    !this.ResidentHasSelectedFormType();
            } else {
                this.lblFileDoesNotExist.Visible =
                    !this.CheckAtLeastOneResidentHasSelectedFormType();
            }
        }

        /// <summary>
        /// Becomes true at the first existing PDF. In the All branch the break leaves only the
        /// inner loop, so the remaining residents are still scanned, but returnValue stays true.
        /// </summary>
        private bool CheckAtLeastOneResidentHasSelectedFormType() {
            bool returnValue = false;
            string selectedUnit = this.ddlUnits.SelectedValue;
            // The report value is the enum integer stored in OnInit, e.g. "3" becomes
            // TreatmentAdminRecord.
            FormType selectedFormType = (FormType)Convert.ToInt32(this.ddlReports.SelectedValue);
            // A named unit returns only residents whose unit matches exactly; "ALL" expands to
            // every unit of the current user plus unassigned residents.
            XmlNodeList lsResidentIndexNodes = XmlDataSourceHelper.GetResidentsForUnit(this, selectedUnit);

            foreach (XmlNode residentNode in lsResidentIndexNodes) {
                if (selectedFormType != FormType.All) {
                    // The resident's id attribute builds the virtual path, which MapPath turns
                    // into a physical path for File.Exists.
                    string fullFileNameToSend = MapPath(GetFileNameForFormType(residentNode.Attributes["id"].Value, selectedFormType));
                    if (File.Exists(fullFileNameToSend)) {
                        returnValue = true;
                        break;
                    }
                } else {
                    // All is skipped because it has no file of its own, and each remaining type is
                    // tried in turn.
                    FormType[] formTypeValues = (FormType[])Enum.GetValues(typeof(FormType));
                    foreach (FormType currentFormType in formTypeValues) {
                        if (currentFormType == FormType.All) { continue; }

                        string fullFileNameToSend = MapPath(GetFileNameForFormType(residentNode.Attributes["id"].Value, currentFormType));
                        if (File.Exists(fullFileNameToSend)) {
                            returnValue = true;
                            break;
                        }
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// For a single type the answer is whether that one PDF exists; for All it is whether at
        /// least one of the four exists.
        /// </summary>
        private bool ResidentHasSelectedFormType() { 
            FormType selectedFormType = (FormType)Convert.ToInt32(this.ddlReports.SelectedValue);
            string residentId = this.ddlResidents.SelectedValue;

            if (selectedFormType != FormType.All) {
                string fullFileNameToSend = MapPath(GetFileNameForFormType(residentId, selectedFormType));
                if (!File.Exists(fullFileNameToSend)) { return false; }
            } else {
                bool atLeastOneFileExists = false;
                FormType[] formTypeValues = (FormType[])Enum.GetValues(typeof(FormType));
                foreach (FormType currentFormType in formTypeValues) {
                    if (currentFormType == FormType.All) { continue; }

                    string fullFileNameToSend = MapPath(GetFileNameForFormType(residentId, currentFormType));
                    if(File.Exists(fullFileNameToSend)) { 
                        atLeastOneFileExists = true;
                        break;
                    }
                }
                // at this point, if atLeastOneFileExists is false, then no form exists.
                return atLeastOneFileExists;
            }

            // Reached only for a single form type whose file exists.
            return true;
        }

        /// <summary>
        /// An empty resident value sends a zip for the whole unit; otherwise only the chosen
        /// resident's files are sent.
        /// </summary>
        private void SendPDFsToClient() {
            string selectedUnit = this.ddlUnits.SelectedValue;
            FormType selectedFormType = (FormType)Convert.ToInt32(this.ddlReports.SelectedValue);
            if (this.ddlResidents.SelectedValue == string.Empty) {
                HandleFilesForUnit(selectedUnit, selectedFormType);
            } else {
                HandleFileForResident(selectedFormType, this.ddlResidents.SelectedValue);
            }
        }

        /// <summary>
        /// Collects the physical paths of every existing PDF for the unit's residents and sends
        /// them as one zip. Missing files are skipped, so the list may be empty.
        /// </summary>
        private void HandleFilesForUnit(string unit, FormType selectedFormType) {
            XmlNodeList lsResidentIndexNodes = XmlDataSourceHelper.GetResidentsForUnit(this, unit);

            List<string> fileNamesForZip = new List<string>();
            foreach (XmlNode residentNode in lsResidentIndexNodes) {
                if (selectedFormType != FormType.All) {
                    string fullFileNameToSend = MapPath(GetFileNameForFormType(residentNode.Attributes["id"].Value, selectedFormType));
                    if (File.Exists(fullFileNameToSend)) {
                        fileNamesForZip.Add(fullFileNameToSend);
                    }
                } else {
                    FormType[] formTypeValues = (FormType[])Enum.GetValues(typeof(FormType));
                    foreach (FormType currentFormType in formTypeValues) {
                        if (currentFormType == FormType.All) { continue; }

                        string fullFileNameToSend = MapPath(GetFileNameForFormType(residentNode.Attributes["id"].Value, currentFormType));
                        if (File.Exists(fullFileNameToSend)) {
                            fileNamesForZip.Add(fullFileNameToSend);
                        }
                    }
                }
            }

            // E.g. unit "North Wing" with All gives "AllFormsForUnit_NorthWing.zip".
            SendZipFileToClient(fileNamesForZip.ToArray(), GetZipFileNameForFormTypeAndUnit(unit, selectedFormType));
        }

        /// <summary>
        /// A single type sends the PDF itself, or nothing if the file is missing. All zips whatever
        /// files exist, under a name like "AllFormsForResident_123.zip".
        /// </summary>
        private void HandleFileForResident(FormType selectedFormType, string residentID) {
            if(selectedFormType != FormType.All) { 
                string fullFileNameToSend = MapPath(GetFileNameForFormType(residentID, selectedFormType));

                if (File.Exists(fullFileNameToSend)) {
                    // The client file name comes from the virtual path, e.g.
                    // "CNAAssignments-123.pdf".
                    SendPDFFileToClient(fullFileNameToSend, 
                        Path.GetFileName(GetFileNameForFormType(residentID, selectedFormType)));
                }
            } else {
                List<string> fileNamesForZip = new List<string>();

                FormType[] formTypeValues = (FormType[])Enum.GetValues(typeof(FormType));
                foreach (FormType currentFormType in formTypeValues) {
                    if (currentFormType == FormType.All) { continue; }

                    string fullFileNameToSend = MapPath(GetFileNameForFormType(residentID, currentFormType));
                    if (File.Exists(fullFileNameToSend)) {
                        fileNamesForZip.Add(fullFileNameToSend);
                    }
                }

                SendZipFileToClient(fileNamesForZip.ToArray(), string.Format("AllFormsForResident_{0}.zip", residentID));
            }
        }

        /// <summary>
        /// The default branch throws for integers outside the enum, e.g. a value of 7 cast to
        /// FormType.
        /// </summary>
        private string GetZipFileNameForFormTypeAndUnit(string unit, FormType formType) {
            string nameFormat = null;
            switch (formType) {
                case FormType.MedicationAdminRecord:
                    nameFormat = "MedicationAdministrationRecordsForUnit_{0}.zip";
                    break;
                case FormType.TreatmentAdminRecord:
                    nameFormat = "TreatmentAdministrationRecordsForUnit_{0}.zip";
                    break;
                case FormType.AncillaryAdminRecord:
                    nameFormat = "AncillaryAdministrationRecordsForUnit_{0}.zip";
                    break;
                case FormType.CNAAssignments:
                    nameFormat = "CNAAssignmentsForUnit_{0}.zip";
                    break;
                case FormType.All:
                    nameFormat = "AllFormsForUnit_{0}.zip";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("formType", string.Format("Unknown value: {0}", formType.ToString()));
            }
            // Spaces are removed from the unit, so "North Wing" with CNAAssignments yields
            // "CNAAssignmentsForUnit_NorthWing.zip".
            return string.Format(nameFormat, unit.Replace(" ", string.Empty));
        }

        /// <summary>
        /// Builds the virtual path of a resident's PDF: e.g. resident "123" with
        /// MedicationAdminRecord gives
        /// "~/EncryptedData/Residents/123/Forms/MedicationAdministrationRecord-123.pdf". All has no
        /// case, so the file part stays null and formats as empty, which is why callers skip All.
        /// </summary>
        private string GetFileNameForFormType(string residentID, FormType selectedFormType) {
            string returnValue = "~/EncryptedData/Residents/{0}/Forms/{1}";
            string fileNameTemplate = null;
            switch (selectedFormType) {
                case FormType.MedicationAdminRecord:
                    fileNameTemplate = string.Format("MedicationAdministrationRecord-{0}.pdf", residentID);
                    break;
                case FormType.TreatmentAdminRecord:
                    fileNameTemplate = string.Format("TreatmentAdministrationRecord-{0}.pdf", residentID);
                    break;
                case FormType.AncillaryAdminRecord:
                    fileNameTemplate = string.Format("AncillaryAdministrationRecord-{0}.pdf", residentID);
                    break;
                case FormType.CNAAssignments:
                    fileNameTemplate = string.Format("CNAAssignments-{0}.pdf", residentID);
                    break;
            }
            return string.Format(returnValue, residentID, fileNameTemplate);
        }

        private void SendPDFFileToClient(string fileName, string fileNameToSendToClient)
        {
            // Write the file to the Response
            FileStream fStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);

            // The whole file is read into memory before anything is written to the response.
            byte[] bytBytes = new byte[fStream.Length];
            fStream.Read(bytBytes, 0, bytBytes.Length);
            fStream.Close();

            Response.ContentType = "Application/pdf";
            // An attachment disposition makes the browser download the content under the given
            // name.
            Response.AddHeader("Content-Disposition", string.Format("attachment;filename={0}", fileNameToSendToClient));
            Response.BinaryWrite(bytBytes);
            // Response.End ends the request, so no code after this call runs.
            Response.End();
        }

        // NOTE:  This function DELETES the zip file before it returns.
        private void SendZipFileToClient(string[] files, string fileNameToSendToClient) {
            // get temporary zip using temporary copies of the zip, in a folder of this zip's own
            string zipFileName = GetTemporaryZipFileName();
            // The working folder is the zip's path without its extension, e.g.
            // ".../Temp/ab12cd34.e5f.zip" gives ".../Temp/ab12cd34.e5f", so each request gets its
            // own folder.
            string temporaryFolder = Directory.CreateDirectory(Path.ChangeExtension(zipFileName, null)).FullName;
            
            using (ZipFile zipFile = new ZipFile(zipFileName)) {
                zipFile.UseFullyQualifiedPaths = false;

                int i = 0;
                List<string> temporarilyCreatedFiles = new List<string>(files.Length);
                foreach (string fileToZip in files) {
                    // Each copy gets a five-digit running prefix such as "00001_", which keeps
                    // entries in the order given and makes names distinct within the folder.
                    string temporaryFileName = Path.Combine(temporaryFolder, string.Format("{0}_{1}", (++i).ToString("0000#"), Path.GetFileName(fileToZip)));
                    File.Copy(fileToZip, temporaryFileName, true);
                    temporarilyCreatedFiles.Add(temporaryFileName);

                    zipFile.AddFile(temporaryFileName);
                }

                // The archive is saved to disk first and then read back through its stream into
                // memory.
                zipFile.Save();
                try { 
                    FileStream fs = zipFile.ZipStream;
                    byte[] bytes = new byte[fs.Length];
                    fs.Read(bytes, 0, bytes.Length);
                    fs.Close();

                    Response.ContentType = "Application/zip";
                    Response.AddHeader("Content-Disposition", string.Format("attachment;filename={0}", fileNameToSendToClient));
                    Response.BinaryWrite(bytes);
                    // Response.End ends the request by aborting the thread, so the finally block
                    // is what removes the zip, the copies and the folder.
                    Response.End();
                } finally {
                    File.Delete(zipFileName);
                    foreach (string fileName in temporarilyCreatedFiles) {
                        // Failures deleting the copies and the folder are swallowed so cleanup can
                        // go on; Directory.Delete without recursion fails if anything is left
                        // inside.
                        try {
                            File.Delete(fileName);
                        } catch {
                        }
                    }
                    try {
                        Directory.Delete(temporaryFolder);
                    } catch {
                    }
                }
            }
        }

        /// <summary>
        /// Returns a physical path under ~/Temp/, creating the folder if needed, and draws new
        /// random names until one does not already exist as a file.
        /// </summary>
        private string GetTemporaryZipFileName()
        { 
            string pathRoot = MapPath("~/Temp/");
            if (!Directory.Exists(pathRoot)) {
                Directory.CreateDirectory(pathRoot);
            }

            string returnValue = string.Format("{0}{1}.zip", pathRoot, Path.GetRandomFileName());
            while (File.Exists(returnValue)) {
                returnValue = string.Format("{0}{1}.zip", pathRoot, Path.GetRandomFileName());
            }
            return returnValue;
        }
    }
}
