/*
 * Drives the running web application end to end, one Browser per test: each test logs in with
 * fixed test accounts, loads pages or posts back form fields, and checks the returned HTML with
 * regular expressions whose capture group Browser.All collects in page order. The shared Site
 * fixture provides the root URL for cookies and the web root whose Temp folder is inspected.
 * Expected values depend on the site's fixed seed data: resident 42, orders 500 to 504, and a
 * nurse and an aide account with different permissions. Every PostBack is made after a LogIn or
 * Get in the same Browser.
 */
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;

using Xunit;

namespace TalveVia.Tests
{
    /// <summary>
    /// Tests in the "Site" xUnit collection share one Site fixture through the constructor and do
    /// not run in parallel with each other, so one test's downloads cannot show up in another
    /// test's check of the Temp folder.
    /// </summary>
    [Collection("Site")]
    public class SiteTests
    {
        /// <summary>
        /// Naming-container prefix of content controls as posted back; for example, CONTENT +
        /// "ddlUnits" gives "ctl00$TalveViaContent$ddlUnits".
        /// </summary>
        private const string CONTENT = "ctl00$TalveViaContent$";
        /// <summary>
        /// Captures the link text of each grid row linked by ResidentID, so the result is the
        /// resident names in grid order.
        /// </summary>
        private const string ROW_LINKS = "ResidentID=\\d+\">([^<]*)</a>";
        /// <summary>
        /// Captures every option value, selected or not, across all dropdowns in document order. On
        /// the Forms page this joins the unit, resident and form lists into one array.
        /// </summary>
        private const string OPTION_VALUES = "<option (?:selected=\"selected\" )?value=\"([^\"]*)\"";
        /// <summary>
        /// Captures each grid row's background colour; the selected row is expected as LightGrey
        /// and the others as White.
        /// </summary>
        private const string ROW_COLOURS = "<tr style=\"background-color:(\\w+);\"";

        private readonly Site m_site;

        public SiteTests(Site site)
        {
            m_site = site;
        }

        [Fact]
        public void LoginLoadsTheSessionOnTheRightPasswordOnlyAndMasterShowsUserAndFacility()
        {
            using (Browser browser = new Browser())
            {
                // A request with no session is redirected to the login page.
                Assert.EndsWith("/Pages/Login.aspx", browser.Get("Default.aspx").Url);

                // Three failing logins: the right user with a wrong password, an unknown user with
                // a valid password, and both fields empty. Each must leave the browser on
                // Login.aspx with the error text.
                foreach (string[] wrong in new[] { new[] { "nurse", "wrong" }, new[] { "nobody", "nurse" }, new[] { "", "" } })
                {
                    browser.LogIn(wrong[0], wrong[1]);
                    Assert.EndsWith("/Pages/Login.aspx", browser.Url);
                    Assert.Contains("User Name or Password is incorrect", browser.Html);
                }

                browser.LogIn("nurse", "nurse");
                Assert.Contains("/Pages/ResidentFilter.aspx", browser.Url);
                // Single also requires the user and facility label to appear exactly once in the
                // master page.
                Assert.Equal("Anna Tamm, Sunny Acres", browser.All("lblUserAndFacility\">([^<]*)<").Single());
                // The nurse's menu points at the real Forms page; the aide's menu points at
                // UnauthorizedFunction instead (see the header test).
                Assert.Contains("&quot;Forms.aspx&quot;", browser.Html);
            }
        }

        [Fact]
        public void GuardSendsPagesWithoutALoggedInSessionToLogin()
        {
            using (Browser browser = new Browser())
            {
                Assert.EndsWith("/Pages/Login.aspx", browser.Get("Pages/ResidentFilter.aspx").Url);

                // A session cookie the server never issued must be treated as an expired session,
                // which adds Expired=true and shows the expiry notice.
                browser.Cookies.Add(new System.Uri(Site.Root), new System.Net.Cookie("ASP.NET_SessionId", "0123456789ABCDEF01234567"));
                Assert.EndsWith("/Pages/Login.aspx?Expired=true", browser.Get("Pages/ResidentDemographics.aspx?ResidentID=42").Url);
                Assert.Contains("Session Expired", browser.Html);

                // After logging out, the same browser must be sent back to login again.
                browser.LogIn("nurse", "nurse").Get("Pages/Login.aspx?LogOut=true");
                Assert.Contains("/Pages/Login.aspx", browser.Get("Pages/ResidentFilter.aspx").Url);
            }
        }

        [Fact]
        public void ResidentListFiltersByUnitAndLetterHighlightsTheLetterAndShowsNoRecords()
        {
            using (Browser browser = new Browser())
            {
                browser.LogIn("nurse", "nurse");
                // On first load the page lists North's residents, matching the first unit option.
                Assert.Equal(new[] { "North", "South" }, browser.All(OPTION_VALUES));
                Assert.Equal(new[] { "Kask, Mari", "Kuusk, Jaan" }, browser.All(ROW_LINKS));

                string unit = CONTENT + "ddlUnits";
                // The first PostBack argument is the control raising the event, and the remaining
                // arguments are name/value pairs; here the unit dropdown posts itself with South.
                browser.PostBack(unit, unit, "South");
                Assert.Equal(new[] { "Aavik, Ants", "Mets, Liis" }, browser.All(ROW_LINKS));
                // The letter button is posted with the unit still set to South, so the list must
                // apply both filters and leave one resident.
                browser.PostBack(CONTENT + "lnkButtonM", unit, "South");
                Assert.Equal(new[] { "Mets, Liis" }, browser.All(ROW_LINKS));
                // Only the active letter button is rendered in red.
                Assert.Equal(new[] { "M" }, browser.All("lnkButton(\\w+)&#39;,&#39;&#39;\\)\" style=\"color:Red;\""));
                Assert.Equal("hidden", browser.All("pnlNoRecordsFound\" class=\"(\\w+)\"").Single());

                // No South resident matches Z, so the grid is empty and the no-records panel
                // switches from hidden to shown.
                browser.PostBack(CONTENT + "lnkButtonZ", unit, "South");
                Assert.Empty(browser.All(ROW_LINKS));
                Assert.Equal("shown", browser.All("pnlNoRecordsFound\" class=\"(\\w+)\"").Single());
            }
        }

        [Fact]
        public void HeaderShowsTheResidentAndSectionLinksByPermissionAndPagesNeedTheirPermission()
        {
            using (Browser nurse = new Browser())
            {
                nurse.LogIn("nurse", "nurse").Get("Pages/ResidentDemographics.aspx?ResidentID=42");
                Assert.Contains("Sunny Acres", nurse.Html);
                Assert.Contains("<td>03/14/1938</td>", nurse.Html);
                // The nurse has every section permission, so all five header links go to their own
                // pages, in this order, and carry the ResidentID.
                Assert.Equal(new[] { "ResidentDemographics", "PhysicianOrders", "AdminRecordHistory", "RehabTreatmentHistory", "NursingInstructions" },
                    nurse.All("&quot;\\.\\./\\.\\./Pages/(\\w+)\\.aspx\\?ResidentID=42&quot;"));
                // Only the section of the current page is marked activeSection.
                Assert.Equal(new[] { "lnkButtonDemographics" }, nurse.All("_(lnkButton\\w+)\" class=\"activeSection\""));

                // The DUR pop-up shows the resident header but no section buttons.
                nurse.Get("Pages/DURDetail.aspx?ResidentID=42&OrderID=500");
                Assert.Contains("Kask, Mari", nurse.Html);
                Assert.DoesNotContain("lnkButtonDemographics", nurse.Html);
            }

            using (Browser aide = new Browser())
            {
                aide.LogIn("aide", "aide");
                Assert.Contains("&quot;UnauthorizedFunction.aspx&quot;", aide.Html);
                aide.Get("Pages/ResidentDemographics.aspx?ResidentID=42");
                // The aide keeps Demographics, while the other four header links point to
                // UnauthorizedFunction with the same ResidentID.
                Assert.Equal(new[] { "ResidentDemographics", "UnauthorizedFunction", "UnauthorizedFunction", "UnauthorizedFunction", "UnauthorizedFunction" },
                    aide.All("&quot;\\.\\./\\.\\./Pages/(\\w+)\\.aspx\\?ResidentID=42&quot;"));

                // With a ResidentID, UnauthorizedFunction also shows the resident header; without
                // one, the next assertions expect no resident name.
                Assert.Contains("not authorized to use this function", aide.Get("Pages/UnauthorizedFunction.aspx?ResidentID=42").Html);
                Assert.Contains("Kask, Mari", aide.Html);
                Assert.DoesNotContain("Kask, Mari", aide.Get("Pages/UnauthorizedFunction.aspx").Html);
                // Requesting a page the aide lacks permission for redirects to Unauthorized.aspx,
                // which is a different page from UnauthorizedFunction.aspx.
                Assert.EndsWith("/Pages/Unauthorized.aspx", aide.Get("Pages/PhysicianOrders.aspx?ResidentID=42").Url);
            }
        }

        [Fact]
        public void OrdersListShowsHoldsAndDurFiltersByTypeAndEachKindsDetailShowsItsFields()
        {
            using (Browser browser = new Browser())
            {
                browser.LogIn("nurse", "nurse").Get("Pages/PhysicianOrders.aspx?ResidentID=42");
                Assert.Equal(new[] { "All", "Medication", "Rehabilitation", "Diet" }, browser.All(OPTION_VALUES));
                // Alt texts of the status images in row order: the first two orders are held or on
                // future hold, and the other three have empty alt text.
                Assert.Equal(new[] { "Held", "Future Hold", "", "", "" }, browser.All("alt='([^']*)'"));
                // Only order 500 offers a DUR pop-up.
                Assert.Equal(new[] { "DURDetail.aspx?ResidentID=42&OrderID=500" }, browser.All("popUp\\('(DURDetail[^']*)'"));
                Assert.Contains("Intensity:&nbsp;</span>5x weekly", browser.Html);

                string type = CONTENT + "ddlOrderTypes";
                browser.PostBack(type, type, "Diet");
                // After the Diet filter, one order link remains among the pop-up links whose call
                // ends with these arguments.
                Assert.Equal(new[] { "Low salt diet" }, browser.All("700, 500\\)\">([^<]*)</a>"));

                // Labels every order kind shows first, in display order; each kind's own labels
                // follow these.
                string[] common = { "Order Type", "Status", "Designation", "Order", "Diagnosis", "Clinical Findings", "Physician", "Request Type", "Pending",
                    "Reconcile Status", "Held By", "Hold Authorized", "Hold Start", "Hold End", "Hold Reason" };
                // Captures the label cell of each two-cell row that ends a table row.
                string fields = "<td>([^<]*)</td><td>[^<]*</td>\\s*</tr>";
                Assert.Equal(common.Concat(new[] { "SIG", "Schedule", "Start Date", "Monitor", "Protocol", "DAW", "Dispensed", "Generic Allowed", "DUR Severity" }),
                    browser.Get("Pages/PhysicianOrderDetail.aspx?ResidentID=42&OrderType=Medication&OrderID=500").All(fields));
                // Plain Rehabilitation adds only Precautions, whereas Rehabilitation Clarification
                // (space encoded as %20) adds the full treatment fields.
                Assert.Equal(common.Concat(new[] { "Precautions" }),
                    browser.Get("Pages/PhysicianOrderDetail.aspx?ResidentID=42&OrderType=Rehabilitation&OrderID=502").All(fields));
                Assert.Equal(common.Concat(new[] { "Rehab Type", "Onset Date", "Treatment Start", "Treatment End", "Intensity", "Treatment Dx", "Procedures", "Disposition" }),
                    browser.Get("Pages/PhysicianOrderDetail.aspx?ResidentID=42&OrderType=Rehabilitation%20Clarification&OrderID=503").All(fields));
                Assert.Equal(common.Concat(new[] { "Schedule", "Start Date", "Monitor", "Protocol" }),
                    browser.Get("Pages/PhysicianOrderDetail.aspx?ResidentID=42&OrderType=Diet&OrderID=504").All(fields));

                browser.Get("Pages/DURDetail.aspx?ResidentID=42&OrderID=500");
                Assert.Equal("Warfarin 5 mg", browser.All("<h3>([^<]*)</h3>").Single());
                Assert.Contains("<td>Bleeding risk with aspirin</td>", browser.Html);
            }
        }

        [Fact]
        public void AdminRecordHistoryFiltersByDesignationAndItsDetailsShowStatusesAndTheClickedRecord()
        {
            using (Browser browser = new Browser())
            {
                browser.LogIn("nurse", "nurse").Get("Pages/AdminRecordHistory.aspx?ResidentID=42");
                // Pop-up targets in row order: rehabilitation rows open RehabTreatmentDetails and
                // the other rows open AdminRecordDetails.
                Assert.Equal(new[] { "AdminRecordDetails", "AdminRecordDetails", "RehabTreatmentDetails", "RehabTreatmentDetails", "AdminRecordDetails" },
                    browser.All("popUp\\('(\\w+)\\.aspx"));
                // Only one pop-up URL must match; its query encodes the space in the order type as
                // "+" and continues after OriginatingOrderID.
                Assert.Single(browser.PopUps(), url => url.StartsWith("RehabTreatmentDetails.aspx?ResidentID=42&OrderType=Rehabilitation+Clarification&OriginatingOrderID=503&"));

                string designation = CONTENT + "ddlAdminRecordTypes";
                browser.PostBack(designation, designation, "PRN");
                Assert.Equal(new[] { "Paracetamol 500 mg (resident's own)" }, browser.All("750, 500\\)\">([^<]*)</a>"));
                // PopUps returns URLs relative to the Pages folder, so the prefix is added here.
                browser.Get("Pages/" + browser.PopUps().Single());
                // With no schedule, the heading appends "(No Schedule)" to the description.
                Assert.Equal("Paracetamol 500 mg (resident's own) (No Schedule)", browser.All("<h3>([^<]*)</h3>").Single());
                Assert.Equal("Past Due", browser.All("_lblStatus_\\d+\"[^>]*>([^<]*)<").Single());

                // The heading combines the Description and Schedule query values: "Warfarin
                // (Daily)".
                browser.Get("Pages/AdminRecordDetails.aspx?ResidentID=42&OrderType=Medication&OriginatingOrderID=500&Description=Warfarin&Schedule=Daily");
                Assert.Equal("Warfarin (Daily)", browser.All("<h3>([^<]*)</h3>").Single());
                // The alternation reads status labels and status link buttons together: three
                // label statuses come first, then the two link texts.
                Assert.Equal(new[] { "Due", "Past Due", "Due In Future", "Standard", "Correction" },
                    browser.All("(?:_lblStatus_\\d+\"[^>]*|lnkButtonStatus&#39;,&#39;&#39;\\)\")>([^<]*)<"));
                // The Due status uses the labelAlert style.
                Assert.Equal("labelAlert", browser.All("class=\"(\\w+)\">Due<").Single());

                browser.Get("Pages/AdminRecordDetails.aspx?ResidentID=42&OriginatingOrderID=500&Description=Warfarin&Schedule=Daily");
                // The first status link button raises the postback with only its event target. It
                // is the "Standard" row, fourth in the grid after the three label rows.
                browser.PostBack(browser.All("__doPostBack\\(&#39;(gridView\\$ctl\\d+\\$lnkButtonStatus)&#39;")[0]);
                // The selected row turns LightGrey, and the details view below must then show the
                // record of that row.
                Assert.Equal(new[] { "White", "White", "White", "LightGrey", "White" }, browser.All(ROW_COLOURS));
                Assert.Contains("<td>Standard</td>", browser.All("(<table[^>]*id=\"detailsView\".*?</table>)").Single());
            }
        }

        [Fact]
        public void RehabTreatmentHistoryOpensDetailsWithTreatmentOrNoTherapyFields()
        {
            using (Browser browser = new Browser())
            {
                browser.LogIn("nurse", "nurse").Get("Pages/RehabTreatmentHistory.aspx?ResidentID=42");
                Assert.Equal(new[] { "Physical therapy", "Gait training" }, browser.All("500\\)\">([^<]*)</a>"));
                // Of the rehabilitation pop-ups, the one for clarification order 503 is opened.
                browser.Get("Pages/" + browser.PopUps().Single(url => url.StartsWith("RehabTreatmentDetails.aspx?ResidentID=42&OriginatingOrderID=503&")));
                Assert.Equal("Gait training", browser.All("<h3>([^<]*)</h3>").Single());
                Assert.Equal(new[] { "12/10/2026 (AM)", "12/11/2026 (PM)" }, browser.All("<td class=\"gridViewCell\">(\\d\\d/\\d\\d/\\d{4} \\(\\w+\\))</td>"));
                // Names of the image buttons in each session row, in grid order.
                string[] buttons = browser.All("name=\"(gridView\\$ctl\\d+\\$lnkButtonDetails)\"");
                string detailRows = "<tr>\\s*<td>([^<]*)</td><td>[^<]*</td>\\s*</tr>";

                // An image button is posted with an empty event target plus name.x and name.y
                // click coordinates, as browsers send for image inputs.
                browser.PostBack(string.Empty, buttons[0] + ".x", "1", buttons[0] + ".y", "1");
                // The first session is a treatment and shows procedure, modifiers and minutes.
                Assert.Equal(new[] { "Treatment", "Therapist", "Treatment On", "Session", "Procedure", "Modifiers", "Entered On", "Minutes" }, browser.All(detailRows));
                Assert.Equal(new[] { "LightGrey", "White" }, browser.All(ROW_COLOURS));

                // The second session is a no-therapy entry and shows discipline, reason and
                // comments instead; the highlight moves to its row.
                browser.PostBack(string.Empty, buttons[1] + ".x", "1", buttons[1] + ".y", "1");
                Assert.Equal(new[] { "Treatment", "Therapist", "Treatment On", "Session", "Discipline", "Entered On", "Reason", "Comments" }, browser.All(detailRows));
                Assert.Equal(new[] { "White", "LightGrey" }, browser.All(ROW_COLOURS));
            }
        }

        [Fact]
        public void NursingInstructionsFilterByTypeAndOpenTheirDetail()
        {
            using (Browser browser = new Browser())
            {
                browser.LogIn("nurse", "nurse").Get("Pages/NursingInstructions.aspx?ResidentID=42");
                Assert.Equal(new[] { "All", "Mobility", "Diet" }, browser.All(OPTION_VALUES));
                string type = CONTENT + "ddlNursingInstructionTypes";
                browser.PostBack(type, type, "Diet");
                Assert.Equal(new[] { "Resident's fluids thickened?" }, browser.All("400\\)\">([^<]*)</a>"));
                // The remaining instruction links to its detail by NursingInstructionsID.
                Assert.Contains("NursingInstructionsDetail.aspx?ResidentID=42&NursingInstructionsID=2", browser.Html);

                browser.Get("Pages/" + browser.PopUps().Single());
                Assert.Equal("Resident's fluids thickened?", browser.All("<h3>([^<]*)</h3>").Single());
                // The detail lists type, question and answer as plain cells.
                Assert.Equal(new[] { "Diet", "Resident's fluids thickened?", "Nectar thick" }, browser.All("<td>([^<]*)</td>"));
            }
        }

        [Fact]
        public void FormsSendOnePdfOrAZipOfTheRightPdfsAndFlagAMissingFile()
        {
            using (Browser browser = new Browser())
            {
                browser.LogIn("nurse", "nurse").Get("Pages/Forms.aspx");
                string formsPage = browser.Html;
                // Control names of the unit, resident and form dropdowns and the run image button.
                string unit = CONTENT + "ddlUnits", resident = CONTENT + "ddlResidents", form = CONTENT + "ddlReports", run = CONTENT + "btnRun";
                // Options in order are units, residents with an empty all-residents choice first,
                // and then form values.
                Assert.Equal(new[] { "North", "South", "", "42", "43", "0", "4", "1", "2", "3" }, browser.All(OPTION_VALUES));

                // Selecting resident 43 with form 2 shows the missing-file notice before running.
                browser.PostBack(resident, unit, "North", resident, "43", form, "2");
                Assert.Contains("The file does not exist.", browser.Html);
                // Running the same selection returns an HTML page, not a file.
                browser.PostBack(string.Empty, unit, "North", resident, "43", form, "2", run + ".x", "1", run + ".y", "1");
                Assert.Equal("text/html", browser.Response.Content.Headers.ContentType.MediaType);

                // Switching to South reloads the resident list (45, 44). With no resident and form
                // 0, a file is missing there.
                browser.PostBack(unit, unit, "South", resident, "", form, "0");
                Assert.Equal(new[] { "North", "South", "", "45", "44", "0", "4", "1", "2", "3" }, browser.All(OPTION_VALUES));
                Assert.Contains("The file does not exist.", browser.Html);
                browser.PostBack(unit, unit, "North", resident, "", form, "0");
                Assert.DoesNotContain("The file does not exist.", browser.Html);

                // Each row holds the resident, the form, the expected file name and, for zips
                // only, the expected entry names in order with their sequence prefix.
                string[][] downloads =
                {
                    new[] { "42", "1", "CNAAssignments-42.pdf" },
                    new[] { "42", "0", "AllFormsForResident_42.zip", "00001_CNAAssignments-42.pdf", "00002_MedicationAdministrationRecord-42.pdf" },
                    new[] { "", "1", "CNAAssignmentsForUnit_North.zip", "00001_CNAAssignments-42.pdf", "00002_CNAAssignments-43.pdf" }
                };
                foreach (string[] download in downloads)
                {
                    // The Forms page is reloaded before each run, so each postback starts from a
                    // freshly loaded form.
                    browser.Get("Pages/Forms.aspx").PostBack(string.Empty, unit, "North", resident, download[0], form, download[1], run + ".x", "1", run + ".y", "1");
                    Assert.Equal(download[2], browser.Response.Content.Headers.ContentDisposition.FileName);
                    byte[] body = browser.Response.Content.ReadAsByteArrayAsync().Result;
                    // Three items means a single PDF is expected, compared byte for byte with the
                    // fixture file.
                    if (download.Length == 3)
                    {
                        Assert.Equal(new byte[] { 37, 80, 68, 70, 42 }, body);
                        continue;
                    }
                    using (ZipArchive zip = new ZipArchive(new MemoryStream(body)))
                        Assert.Equal(download.Skip(3), zip.Entries.Select(entry => entry.FullName));
                }
                // After all downloads, no temporary files may be left under the web root's Temp
                // folder.
                Assert.Empty(Directory.GetFiles(Path.Combine(m_site.WebRoot, "Temp")));
            }

            using (Browser aide = new Browser())
                Assert.EndsWith("/Pages/Unauthorized.aspx", aide.LogIn("aide", "aide").Get("Pages/Forms.aspx").Url);
        }

        [Fact]
        public void TestContentFormAnswersTheButtonAfterThreeSecondsUnderTheProgressOverlay()
        {
            using (Browser browser = new Browser())
            {
                browser.LogIn("nurse", "nurse").Get("Pages/TestContentForm.aspx");
                // The page script ties the UpdateProgress overlay to Panel1.
                Assert.Contains("$get('ctl00_TalveViaContent_UpdateProgressMain'), target = $get('ctl00_TalveViaContent_Panel1')", browser.Html);

                Stopwatch watch = Stopwatch.StartNew();
                browser.PostBack(string.Empty, CONTENT + "Button1", "Click");
                // The button's response must take at least three seconds.
                Assert.True(watch.Elapsed.TotalSeconds >= 3);
                // The panel then shows "Clicked" followed by a date.
                Assert.Matches("Clicked \\d\\d?/\\d\\d?/\\d{4}", browser.Html);
            }
        }
    }
}
