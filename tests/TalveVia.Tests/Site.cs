/*
 * Sets up a shared MivaTo site for browser-level tests. The Site constructor fills the data root
 * through the client's own agents, then copies the site's web folder and that data into a
 * temporary web root. It then starts run-site.sh on port 18090 and waits until the login page
 * answers. Browser drives the served pages over HTTP, keeping cookies and building WebForms
 * postbacks from each page's hidden fields. The data has to be written before it is copied, and
 * the copy before the host starts, because the host serves only the temporary copy.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;

using RENBEBEX.TalveVia.Types.DataTypes;
using RENBEBEX.TalveVia.Types.DTOs;
using Xunit;

namespace TalveVia.Tests
{
    /// <summary>
    /// Test classes marked [Collection("Site")] share one Site instance, which is created once
    /// before them and disposed after them.
    /// </summary>
    [CollectionDefinition("Site")]
    public class SiteCollection : ICollectionFixture<Site>
    {
    }

    /// <summary>
    /// The MivaTo site as MivaTo/run-site.sh serves it, on a copy of the web root whose
    /// EncryptedData the client's own agents wrote.
    /// </summary>
    public sealed class Site : IDisposable
    {
        /// <summary>
        /// The port must match the 18090 passed to run-site.sh in the constructor.
        /// </summary>
        public const string Root = "http://127.0.0.1:18090/";

        private readonly Process m_host;
        private readonly string m_webRoot;

        public Site()
        {
            // The folder holding MivaTo is taken as five levels above the working directory, so
            // this depends on where the test run starts.
            string main = Path.GetFullPath("../../../../..");
            // The data is written before the copy below takes its snapshot of DataRoot.Root into
            // the web root.
            WriteData();
            m_webRoot = Path.Combine(Path.GetTempPath(), "mivato-test-web");
            // This clears any copy left by an earlier run, because Copy's File.Copy does not
            // overwrite and would throw on a file that already exists.
            DataRoot.Empty(m_webRoot);
            Copy(Path.Combine(main, "MivaTo", "web"), m_webRoot);
            // Copy skipped the source's own EncryptedData folder, so this agent-written data is
            // the only EncryptedData in the web root.
            Copy(DataRoot.Root, Path.Combine(m_webRoot, "EncryptedData"));

            ProcessStartInfo start = new ProcessStartInfo("bash",
                string.Format("\"{0}\" 18090 \"{1}\"", Path.Combine(main, "MivaTo", "run-site.sh"), m_webRoot));
            start.UseShellExecute = false;
            m_host = Process.Start(start);
            using (HttpClient client = new HttpClient())
            {
                // Up to 120 tries, 500 ms apart, about 60 seconds. A refused connection surfaces
                // from .Result as an AggregateException and is retried, and so is any status other
                // than OK.
                for (int i = 0; i < 120; i++)
                {
                    try
                    {
                        if (client.GetAsync(Root + "Pages/Login.aspx").Result.StatusCode == HttpStatusCode.OK)
                            return;
                    }
                    catch (AggregateException)
                    {
                    }
                    Thread.Sleep(500);
                }
            }
            throw new InvalidOperationException("The site did not start.");
        }

        public string WebRoot
        {
            get { return m_webRoot; }
        }

        /// <summary>
        /// Copies recursively. Folders named EncryptedData or Temp are skipped at every depth, not
        /// just at the top.
        /// </summary>
        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string dir in Directory.GetDirectories(from))
            {
                string name = Path.GetFileName(dir);
                if (name != "EncryptedData" && name != "Temp")
                    Copy(dir, Path.Combine(to, name));
            }
        }

        private static string Time(double hours)
        {
            // Gives local time shifted by the given hours on a 12-hour clock with AM/PM; Time(-1)
            // is one hour ago, and Time(24) is the same clock time tomorrow.
            return DateTime.Now.AddHours(hours).ToString("MM/dd/yyyy hh:mm tt");
        }

        /// <summary>
        /// Builds a record for resident 42 whose window runs from start to end hours around now.
        /// "Not Documented" records get an empty date; any other status is dated at the window
        /// start. For example, (−1, 1) gives a window that spans the present.
        /// </summary>
        private static AdministrationRecord AdminRecord(long id, long orderID, string status, string type, double start, double end)
        {
            return new AdministrationRecord
            {
                id = id, residentID = 42, originatingOrderID = orderID, lastUpdated = DateTime.UtcNow.ToBinary(),
                administrationStatus = status, type = type, windowStartOn = Time(start), windowEndOn = Time(end),
                date = status == "Not Documented" ? string.Empty : Time(start)
            };
        }

        /// <summary>
        /// The facility's data, written by the client's agents as the engine runs them.
        /// </summary>
        private static void WriteData()
        {
            // Site is not a DataRoot subclass, so nothing has emptied the folder yet; it is
            // emptied here before the agents write into it.
            DataRoot.Empty(DataRoot.Root);
            DataRoot.Process(DataRoot.WithPayload(new SiteInfoUpdateWorkItem(), new SiteInfo { Facility = new Facility { name = "Sunny Acres" } }));
            // The MD5 hex of "nurse" and of "aide".
            DataRoot.Process(DataRoot.WithPayload(new UserUpdateWorkItem(), new User
            {
                id = 10, userName = "nurse", hashedPassword = "0767381F379A078CB63D8A591C43DF05", firstName = "Anna", lastName = "Tamm",
                canViewOrders = true, canViewAdminRecord = true, canViewNurseInstructions = true, canCreateForms = true,
                Unit = new[] { new Unit { name = "North" }, new Unit { name = "South" } }
            }));
            // The second user has none of the can-view or can-create flags and only one unit.
            DataRoot.Process(DataRoot.WithPayload(new UserUpdateWorkItem(), new User
            {
                id = 11, userName = "aide", hashedPassword = "878AFD3F4877185DAB2D0CB196EB585D", firstName = "Peeter", lastName = "Saar",
                Unit = new[] { new Unit { name = "North" } }
            }));
            foreach (Resident resident in new[]
            {
                new Resident { id = 42, firstName = "Mari", lastName = "Kask", dateOfBirth = "03/14/1938", gender = "F", unit = "North" },
                new Resident { id = 43, firstName = "Jaan", lastName = "Kuusk", unit = "North" },
                new Resident { id = 44, firstName = "Liis", lastName = "Mets", unit = "South" },
                new Resident { id = 45, firstName = "Ants", lastName = "Aavik", unit = "South" }
            })
                DataRoot.Process(DataRoot.WithPayload(new ResidentUpdateWorkItem(), resident));

            // The hold runs from 24 hours ago to 24 hours ahead, so it covers the present. The
            // next order's hold lies 48 to 72 hours ahead, wholly in the future.
            DataRoot.Process(DataRoot.WithPayload(new OrderUpdateWorkItem<MedicationOrder>(), new MedicationOrder
            {
                id = 500, residentID = 42, description = "Warfarin 5 mg", orderType = "Medication", designation = "Scheduled", schedule = "Daily",
                sig = "One tablet daily", durSeverity = "High", alert = "Drug interaction", holdStartDateTime = Time(-24), holdEndDateTime = Time(24),
                DURAlert = new[] { new DURAlert { severity = "High", alertType = "Drug interaction", message = "Bleeding risk with aspirin" } }
            }));
            DataRoot.Process(DataRoot.WithPayload(new OrderUpdateWorkItem<MedicationOrder>(), new MedicationOrder
            {
                id = 501, residentID = 42, description = "Paracetamol 500 mg (resident's own)", orderType = "Medication", designation = "PRN",
                sig = "When in pain", alert = "No alerts", holdStartDateTime = Time(48), holdEndDateTime = Time(72)
            }));
            DataRoot.Process(DataRoot.WithPayload(new OrderUpdateWorkItem<RehabOrder>(), new RehabOrder
            {
                id = 502, residentID = 42, description = "Physical therapy", orderType = "Rehabilitation", designation = "Scheduled", precautions = "Fall risk"
            }));
            DataRoot.Process(DataRoot.WithPayload(new OrderUpdateWorkItem<RehabClarificationOrder>(), new RehabClarificationOrder
            {
                id = 503, residentID = 42, description = "Gait training", orderType = "Rehabilitation", designation = "Scheduled", intensity = "5x weekly", procedures = "Gait"
            }));
            DataRoot.Process(DataRoot.WithPayload(new OrderUpdateWorkItem<Order>(), new Order
            {
                id = 504, residentID = 42, description = "Low salt diet", orderType = "Diet", designation = "Scheduled", monitor = "Weight weekly"
            }));

            // The correction points at record 6. correctedAdminHxIDSpecified must be true so that
            // XmlSerializer writes correctedAdminHxID at all.
            AdministrationRecord correction = AdminRecord(7, 500, "Correction", "Scheduled", -50, -48);
            correction.correctedAdminHxID = 6;
            correction.correctedAdminHxIDSpecified = true;
            // Relative to now, the windows cover several cases: record 1 spans the present, 2 is
            // past, 3 is future, 4 is a day ago, 5 is a PRN window, and 6 with its correction lies
            // about two days back. All of them are within the eight days the agents keep.
            DataRoot.Process(DataRoot.WithPayload(new AdminRecordUpdateWorkItem(), new AdministrationRecords
            {
                AdministrationRecord = new[]
                {
                    AdminRecord(1, 500, "Not Documented", "Scheduled", -1, 1), AdminRecord(2, 500, "Not Documented", "Scheduled", -5, -3),
                    AdminRecord(3, 500, "Not Documented", "Scheduled", 3, 5), AdminRecord(4, 500, "Standard", "Scheduled", -26, -24),
                    AdminRecord(5, 501, "Not Documented", "PRN", -10, -2), AdminRecord(6, 500, "Standard", "Scheduled", -50, -48), correction
                }
            }));
            DataRoot.Process(DataRoot.WithPayload(new RehabTreatmentUpdateWorkItem { ResidentID = 42 }, new[]
            {
                new RehabTreatmentRecord { id = 1, rehabOrderID = 503, treatment = "Gait training", session = "AM", date = "12/10/2026", procedure = "97116", minutes = "30" },
                new RehabTreatmentRecord { id = 2, rehabOrderID = 503, treatment = "No Therapy", session = "PM", date = "12/11/2026", reason = "Refused", comments = "Tired" }
            }));
            DataRoot.Process(DataRoot.WithPayload(new NursingInstructionsUpdateWorkItem(), new NursingInstructions
            {
                residentID = 42,
                NursingInstruction = new[]
                {
                    new NursingInstruction { id = 1, type = "Mobility", question = "Walks with a frame?", answer = "Yes" },
                    new NursingInstruction { id = 2, type = "Diet", question = "Resident's fluids thickened?", answer = "Nectar thick" }
                }
            }));

            // Two residents get a CNA assignment report, and resident 42 also gets a medication
            // record, so the site has forms both for one resident and for several.
            DataRoot.Process(new ReportItem { ResidentID = 42, Type = ReportType.CnaAssignements, Data = new byte[] { 37, 80, 68, 70, 42 } });
            DataRoot.Process(new ReportItem { ResidentID = 43, Type = ReportType.CnaAssignements, Data = new byte[] { 37, 80, 68, 70, 43 } });
            DataRoot.Process(new ReportItem { ResidentID = 42, Type = ReportType.MedicationAdministrationRecord, Data = new byte[] { 37, 80, 68, 70, 77 } });
        }

        public void Dispose()
        {
            // kill sends its default signal to the bash process that runs run-site.sh, and the
            // host is then given up to 10 seconds to exit.
            Process.Start("kill", m_host.Id.ToString()).WaitForExit();
            m_host.WaitForExit(10000);
        }
    }

    /// <summary>
    /// One user's browser: cookies, redirects, and WebForms postbacks built from a page's fields.
    /// </summary>
    public sealed class Browser : IDisposable
    {
        private readonly HttpClient m_client;

        public Browser()
        {
            // Field initializers run before the constructor body, so Cookies already exists when
            // it is handed to the handler, and the same container stays public for tests to
            // inspect.
            m_client = new HttpClient(new HttpClientHandler { CookieContainer = this.Cookies });
        }

        public readonly CookieContainer Cookies = new CookieContainer();

        public string Url { get; private set; }

        public string Html { get; private set; }

        public HttpResponseMessage Response { get; private set; }

        public Browser Get(string page)
        {
            return this.Send(m_client.GetAsync(Site.Root + page).Result);
        }

        /// <summary>
        /// Posts the current page back with its hidden fields, the event target and the given fields.
        /// </summary>
        public Browser PostBack(string eventTarget, params string[] nameValuePairs)
        {
            // The pattern expects hidden inputs rendered with attributes in the order type, name,
            // id, value. Values are HTML-decoded because FormUrlEncodedContent encodes them again.
            Dictionary<string, string> form = Regex.Matches(this.Html, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\"")
                .Cast<Match>().ToDictionary(match => match.Groups[1].Value, match => WebUtility.HtmlDecode(match.Groups[2].Value));
            form["__EVENTTARGET"] = eventTarget;
            // The arguments are read as name, value pairs, so an odd count throws on the last
            // name. Given fields override hidden ones of the same name.
            for (int i = 0; i < nameValuePairs.Length; i += 2)
                form[nameValuePairs[i]] = nameValuePairs[i + 1];
            // The post goes to Url, the address of the page last received, which is the final one
            // after any redirect.
            return this.Send(m_client.PostAsync(this.Url, new FormUrlEncodedContent(form)).Result);
        }

        public Browser LogIn(string userName, string password)
        {
            // Login is a GET of the login page, so its hidden fields are known, followed by a
            // postback of the lnkLogin link with both text boxes filled.
            return this.Get("Pages/Login.aspx").PostBack("lnkLogin", "txtUserName", userName, "txtPassword", password);
        }

        private Browser Send(HttpResponseMessage response)
        {
            this.Response = response;
            // RequestMessage is the last request sent, so after a redirect the URL is the page
            // actually shown.
            this.Url = response.RequestMessage.RequestUri.ToString();
            this.Html = response.Content.ReadAsStringAsync().Result;
            // Any non-success status fails the test, and the message carries the URL and the page
            // body.
            Assert.True(response.IsSuccessStatusCode, this.Url + "\n" + this.Html);
            return this;
        }

        /// <summary>
        /// The address each pop-up link opens, read as a browser runs the link: the attribute, then its
        /// %XX escapes, then the script's quoted strings, those inside escape() URL-escaped.
        /// </summary>
        public string[] PopUps()
        {
            // The capture is the first argument of popUp, before its two numeric sizes. For
            // example, popUp('a.aspx?id=' + escape('x y'), 600, 400) yields the parts "a.aspx?id="
            // and "x%20y", joined as "a.aspx?id=x%20y".
            return this.All("href=\"javascript:popUp\\((.*?), \\d+, \\d+\\)\"").Select(link =>
            {
                string script = Uri.UnescapeDataString(link);
                // \G anchors each match where the last one ended, so the quoted parts, joined by "
                // + " and optionally wrapped in escape(), must follow one another with nothing
                // between them.
                Match[] parts = Regex.Matches(script, "\\G(?: \\+ )?(escape\\()?'((?:[^'\\\\]|\\\\.)*)'\\)?").Cast<Match>().ToArray();
                // If the matched parts do not cover the whole script, it uses some other syntax,
                // and the test fails showing it.
                Assert.True(parts.Sum(part => part.Length) == script.Length, script);
                // Regex.Unescape undoes the backslash escapes in each quoted string; only the
                // parts that were wrapped in escape() are then URL-escaped.
                return string.Concat(parts.Select(part => part.Groups[1].Success
                    ? Uri.EscapeDataString(Regex.Unescape(part.Groups[2].Value)) : Regex.Unescape(part.Groups[2].Value)));
            }).ToArray();
        }

        /// <summary>
        /// The texts of the first group of each match of the pattern in the page.
        /// </summary>
        public string[] All(string pattern)
        {
            // Singleline lets "." cross line breaks in the page. Each first group is HTML-decoded
            // and trimmed.
            return Regex.Matches(this.Html, pattern, RegexOptions.Singleline).Cast<Match>()
                .Select(match => WebUtility.HtmlDecode(match.Groups[1].Value).Trim()).ToArray();
        }

        public void Dispose()
        {
            m_client.Dispose();
        }
    }
}
