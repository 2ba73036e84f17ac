/*
 * Maps data kinds and resident ids to XML files under the application's data folders. It also
 * builds XPath filters that narrow XmlDataSource controls or loaded documents. Resident-specific
 * files fall back to empty template files when the resolved path is missing or lies outside the
 * residents folder. File reads retry on sharing violations, waiting five seconds between attempts.
 * Several queries use the session's user name to find that user's record and units.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using MivaTo.Enums;
using System.Xml;
using System.Xml.XPath;
using System.Web.UI;
using System.IO;

namespace MivaTo {
    public static class XmlDataSourceHelper {
        /// <summary>
        /// Sets the cache duration and data file on the control. It retries up to three times,
        /// waiting five seconds each time, when an IOException's message mentions another process;
        /// any other IOException propagates.
        /// </summary>
        public static void SetDataSource(XmlDataSource ds, string id, DataType dt) {
            const byte RETRY_LIMIT = 3;
            bool fileAccessedSuccessfully = false;
            byte retryAttempts = 0;
            while (!fileAccessedSuccessfully && retryAttempts < RETRY_LIMIT) {
                try {
                    ds.CacheDuration = GetCacheDuration();
                    ds.DataFile = GetDataSourceFileName(ds.Page, id, dt);
                    fileAccessedSuccessfully = true;
                } catch (IOException ex) {
                    // The test is on the message text, upper-cased so that letter case does not
                    // matter.
                    if (ex.Message.ToUpper().Contains("ANOTHER PROCESS")) {
                        System.Threading.Thread.Sleep(5000); // sleep for 5 seconds and try again...
                        retryAttempts += 1;
                        fileAccessedSuccessfully = false;
                        // recurse by allowing loop to continue
                    } else { 
                        throw;
                    }
                }
            }
        }

        public static XmlDocument LoadXmlDocument(Page page, DataType dt) {
            return LoadXmlDocument(page, null, dt);
        }

        public static XmlDocument LoadXmlDocument(Page page, string id, DataType dt) {
            XmlDocument document = new XmlDocument();
            // A null resolver stops the loader from resolving external resources such as DTDs or
            // entities.
            document.XmlResolver = null;
            const byte RETRY_LIMIT = 3;
            bool fileAccessedSuccessfully = false;
            byte retryAttempts = 0;
            while (!fileAccessedSuccessfully && retryAttempts < RETRY_LIMIT) {
                try {
                    // The virtual path from GetDataSourceFileName is mapped to a physical path
                    // before loading.
                    document.Load(page.MapPath(GetDataSourceFileName(page, id, dt)));
                    fileAccessedSuccessfully = true;
                } catch (IOException ex) {
                    // the last attempt's error is thrown, so a file locked throughout is not read as empty
                    if (ex.Message.ToUpper().Contains("ANOTHER PROCESS") && retryAttempts < RETRY_LIMIT - 1) {
                        // Only attempts 0 and 1 may retry, and a lock on the third attempt
                        // rethrows, so the total wait before failure is about ten seconds.
                        System.Threading.Thread.Sleep(5000); // sleep for 5 seconds and try again...
                        retryAttempts += 1;
                        fileAccessedSuccessfully = false;
                        // recurse by allowing loop to continue
                    } else { 
                        throw;
                    }
                }
            }
            return document;
        }

        public static void FilterAdminRecordsByType(XmlDataSource ds, string type) {
            // The comparison is upper-cased, so "all" and "All" both select every order.
            if(type.ToUpper() == "ALL") {
                ds.XPath = "//Orders/Order";
            } else {
                ds.XPath = string.Format("//Orders/Order[@designation='{0}']", type);
            }
        }


        public static void FilterAdminHistoryByOrder(XmlDataSource ds, string originatingOrderID) {
            ds.XPath = string.Format("//AdministrationRecords/AdministrationRecord[@originatingOrderID='{0}']", originatingOrderID);
        }

        public static void FilterAdminHistoryByResident(XmlDataSource ds, string residentID) {
            ds.XPath = string.Format("//AdministrationRecords/AdministrationRecord[@id='{0}']", residentID);
        }

        public static void FilterDURAlertsByOrder(XmlDataSource ds, string orderID) {
            ds.XPath = string.Format("//DURAlerts/DURAlert[@medicationID='{0}']", orderID);
        }

        public static void FilterUnitListByUser(XmlDataSource ds, string userName) {
            ds.XPath = string.Format("//Units/Unit[@userName='{0}']", userName);
        }

        /// <summary>
        /// "ALL" admits the current user's units plus unassigned residents; a named unit also
        /// admits residents whose unit attribute is empty.
        /// </summary>
        public static void FilterResidentIndexByUnit(XmlDataSource ds, string unit) {
            if(unit.ToUpper() == "ALL") {
                ds.XPath = string.Format("//Residents/Resident[{0}]", GetUnitFilter(ds.Page, unit));
            } else { 
                ds.XPath = string.Format("//Residents/Resident[@unit = '{0}' or @unit='']", unit);
            }
        }

        /// <summary>
        /// A null type selects every nursing instruction.
        /// </summary>
        public static void FilterNursingInstructionsByType(XmlDataSource ds, string type) {
            if (type != null) {
                ds.XPath = string.Format("//NursingInstructions/NursingInstruction[@type='{0}']", type);
            } else {
                ds.XPath = "//NursingInstructions/NursingInstruction";
            }
        }

        /// <summary>
        /// A null type selects every child of Orders, whatever its element name.
        /// </summary>
        public static void FilterOrdersByType(XmlDataSource ds, string type) {
            if (type != null) {
                ds.XPath = string.Format("//Orders/*[@orderType='{0}']", type);
            } else {
                ds.XPath = "//Orders/*";
            }
        }

        public static void FilterNursingInstructionsByID(XmlDataSource ds, string id) {
            ds.XPath = string.Format("//Details/Detail[@id='{0}']", id);
        }

        public static void FilterPhysicianOrdersByOrderID(XmlDataSource ds, string orderID) {
            ds.XPath = string.Format("//Orders/Order[@id='{0}']", orderID);
        }

        public static void FilterAdminHistoryDetail(XmlDataSource ds, string orderID) {
            ds.XPath = string.Format("//AdministrationRecords/AdministrationRecord[@id='{0}']", orderID);
        }

        /// <summary>
        /// Letter "m" matches names starting with "M" or "m". unitFilter is inserted as given and
        /// must be an XPath predicate such as GetUnitFilter returns.
        /// </summary>
        public static void FilterResidentIndexByFirstLetterOfLastNameAndUnit(XmlDataSource ds, string letter, string unitFilter) {
            if (letter != null) {
                ds.XPath = string.Format("//Residents/Resident[(substring(@residentName, 1, 1) = '{0}' or substring(@residentName, 1, 1) = '{1}') and {2}]", letter.ToUpper(), letter.ToLower(), unitFilter);
            } else {
                ds.XPath = string.Format("//Residents/Resident[{0}]", unitFilter);
            }
        }

        public static void FilterRehabTreatmentHistoryByOrder(XmlDataSource ds, string orderID) {
            ds.XPath = string.Format("//RehabTreatments/RehabTreatment[@rehabOrderID='{0}']", orderID);
        }

        public static void FilterRehabTreatmentHistory(XmlDataSource ds, string id) {
            ds.XPath = string.Format("//RehabTreatments/RehabTreatment[@id='{0}']", id);
        }

        public static string GetUnitFilter(Page page, string unitName) {
            if (unitName.ToUpper() == "ALL") {
                string retVal = string.Empty;
                List<string> unitList = GetUsersUnitList(page);
                foreach (string currentUnit in unitList) {
                    retVal += (retVal.Length > 0 ? " or " : string.Empty) + "@unit='" + currentUnit + "'";
                }
                retVal += (retVal.Length > 0 ? " or " : string.Empty) + "@unit=''";
                return string.Format("({0})", retVal);
            } else {
                return string.Format("@unit='{0}'", unitName);
            }
        }

        /// <summary>
        /// Loads SiteInfo.xml under fileRoot/EncryptedData and returns the Facility element's name
        /// attribute, found through the namespace bound to prefix ns0.
        /// </summary>
        public static string GetFacilityName(string fileRoot) {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(Path.Combine(fileRoot, "EncryptedData", "SiteInfo.xml"));
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(document.NameTable);
            nsmgr.AddNamespace("ns0", "http://interfaces.zenleza.com/TalveVia/SiteInfo.xsd");
            return document.SelectSingleNode("//ns0:SiteInfo/ns0:Facility", nsmgr).Attributes["name"].Value;
        }

        public static XmlNode GetUsersNode(Page page) {
            // Reads the user name from the session; a missing value makes ToString throw.
            return GetUsersNode(page, page.Session["UserName"].ToString());
        }

        /// <summary>
        /// Returns null when no User element has the given userName.
        /// </summary>
        public static XmlNode GetUsersNode(Page page, string userName) {
            string userFileName = page.MapPath("~/EncryptedData/Users/Users.xml");

            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(userFileName);
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(document.NameTable);
            nsmgr.AddNamespace("ns0", "http://interfaces.zenleza.com/TalveVia/Users.xsd");
            return document.SelectSingleNode(string.Format("//ns0:Users/ns0:User[@userName='{0}']", userName), nsmgr);
        }

        public static List<string> GetUsersUnitList(Page page) {
            XmlNode node = GetUsersNode(page);
            // The owner document's name table is used so that the ns0 prefix resolves.
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(node.OwnerDocument.NameTable);
            nsmgr.AddNamespace("ns0", "http://interfaces.zenleza.com/TalveVia/Users.xsd");
            // The path starts with //, so it searches the whole document from the root and
            // re-selects the session user before taking its Unit children.
            string unitsXPath = string.Format("//ns0:Users/ns0:User[@userName='{0}']/ns0:Unit", page.Session["UserName"].ToString());
            XmlNodeList nodeList = node.SelectNodes(unitsXPath, nsmgr);
            
            List<string> retVal = new List<string>();
            foreach (XmlNode unitNode in nodeList) {
                retVal.Add(unitNode.Attributes["name"].Value);
            }
            return retVal;
        }

        /// <summary>
        /// A named unit matches exactly, so unassigned residents are left out, unlike
        /// FilterResidentIndexByUnit; "ALL" goes through GetUnitFilter, which does include them.
        /// </summary>
        public static XmlNodeList GetResidentsForUnit(Page page, string unit) {
            XmlDocument document = XmlDataSourceHelper.LoadXmlDocument(page, DataType.ResidentIndex);
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(document.NameTable);
            nsmgr.AddNamespace("ns0", "http://interfaces.zenleza.com/TalveVia/ResidentIndex.xsd");

            if (unit.ToUpper() == "ALL") {
                return document.SelectNodes(
                    string.Format("//ns0:ResidentIndex/ns0:ResidentIndexItem[{0}]", 
                        GetUnitFilter(page, unit)), 
                    nsmgr);
            } else {
                return document.SelectNodes(
                    string.Format("//ns0:ResidentIndex/ns0:ResidentIndexItem[@unit='{0}']", unit), 
                    nsmgr);
            }
        }

        #region local functions
        private static string GetDataSourceFileName(Page page, DataType dt) {
            return GetDataSourceFileName(page, null, dt);
        }

        /// <summary>
        /// With id "123", Demographics gives "~/EncryptedData/Residents/123/Demos.xml" if that file
        /// exists, else "~/XSLT/EmptyDemos.xml". UnitList and ResidentIndex ignore the id and
        /// return shared files.
        /// </summary>
        private static string GetDataSourceFileName(Page page, string id, DataType dt) {
            string typeFileName = null;
            switch (dt) {
                case DataType.AdminHistory:
                    typeFileName = "AdminRecord";
                    break;
                case DataType.Demographics:
                    typeFileName = "Demos";
                    break;
                case DataType.NursingInstructions:
                    typeFileName = "NursingInstructions";
                    break;
                case DataType.PhysicianOrders:
                    typeFileName = "Orders";
                    break;
                case DataType.RehabTreatmentHistory:
                    typeFileName = "RehabTreatmentRecords";
                    break;
            }

            if (dt == DataType.UnitList) {
                return "~/EncryptedData/Users/Users.xml";
            } else if (dt == DataType.ResidentIndex) {
                return "~/EncryptedData/Residents/ResidentIndex.xml";
            } else {
                string residentFileName = string.Format("~/EncryptedData/Residents/{0}/{1}.xml", id, typeFileName);
                if (IsInResidentsFolder(page, residentFileName) && System.IO.File.Exists(page.MapPath(residentFileName))) {
                    return residentFileName;
                }
                return string.Format("~/XSLT/Empty{0}.xml", typeFileName);
            }
        }

        /// <summary>
        /// Both paths are made absolute. The trailing separator on the base stops a sibling folder
        /// whose name starts the same, such as "Residents2", from matching. For example, id
        /// "../Users" resolves outside the folder and returns false.
        /// </summary>
        private static bool IsInResidentsFolder(Page page, string virtualPath) {
            string baseFolder = Path.GetFullPath(page.MapPath("~/EncryptedData/Residents/"));
            if (!baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString())) {
                baseFolder += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(page.MapPath(virtualPath));
            return fullPath.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns seconds for the data source cache. The CacheDuration app setting is used when it
        /// parses as an integer, including zero or negative values; otherwise the result is 300.
        /// </summary>
        private static int GetCacheDuration() {
            const int DEFAULT_CACHE_TIME = 300;
            string cacheTimeAppSetting = System.Configuration.ConfigurationManager.AppSettings["CacheDuration"];
            if (cacheTimeAppSetting == null) { return DEFAULT_CACHE_TIME; }
            int tryValue = 0;
            if (int.TryParse(cacheTimeAppSetting, out tryValue)) {
                return tryValue;
            } else {
                return DEFAULT_CACHE_TIME;
            }
        }
        #endregion
    }
}
