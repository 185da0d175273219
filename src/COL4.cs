/*
 * Holds the Connections Online login and options, and makes the service calls. The login and
 * options are loaded from the registry by Init, or set by ValidateLogin. Every request goes
 * through Call, which adds the stored login and posts JSON to ServiceUrl plus the method name; on
 * any failure it returns null with Error set. Sync reads the plan's COL id and last sync time from
 * the summary task. SendSync then sends the changed tasks, resources and deleted items and applies
 * the service's answer to the plan. Sync then clears the deleted items and flags, stores the new
 * sync time and saves. Progress messages go through OnProgress to the ProgressUpdate event and,
 * with full logging, to the log.
 */
namespace CalreNex
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Net;
    using System.Text;
    using Microsoft.Office.Interop.MSProject;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// The client of the Connections Online (COL) service: the stored login and options, and the
    /// service calls. Each call posts a JSON request to the service address and reads a JSON answer
    /// whose Error is empty on success.
    /// </summary>
    public partial class COL4
    {
        /// <summary>
        /// Init reads each setting from this registry key by value name, and ValidateLogin and
        /// SaveOptions write them under the same key.
        /// </summary>
        private const string RegistryPath = @"Software\CalreNex\COL4";

        /// <summary>
        /// Init sets Error to this value when no user name or service address is stored, so a
        /// caller can compare Error with it to know that a login is needed.
        /// </summary>
        public readonly string PROMPTFORLOGIN = "PROMPTFORLOGIN";

        private bool _UseFullLogging = false;

        public delegate void ProgressHandler(COL4 col, ProgressEventArgs e);
        /// <summary>
        /// OnProgress raises this for every progress message, and the messages this class raises
        /// always carry CloseForm false.
        /// </summary>
        public event ProgressHandler ProgressUpdate;

        public class ProgressEventArgs : EventArgs
        {
            public ProgressEventArgs(string message, bool closeForm)
            {
                Message = message;
                CloseForm = closeForm;
            }

            public string Message { get; private set; }
            public bool CloseForm { get; private set; }
        }

        /// <summary>A task as the sync sends it and as the service answers it.</summary>
        private class SyncTask : pTask
        {
            /// <summary>In the answer: "id" (the id of a task that was sent), "update" or "delete".</summary>
            public string Action { get; set; }
            /// <summary>
            /// The task's UniqueID as sent; in an "id" answer it tells ProcessCOL4_ProcessTasks
            /// which local task gets the new COL id.
            /// </summary>
            public int LocalId { get; set; }
            /// <summary>
            /// The parent's COL id. It is null for first-level tasks and when the parent has no COL
            /// id yet; ParentLocalId carries the parent's UniqueID, or 0 at top level.
            /// </summary>
            public Guid? ParentId { get; set; }
            public int ParentLocalId { get; set; }
        }

        /// <summary>
        /// Init and Call set this to empty first and to a message on failure; read it after a false
        /// or null result.
        /// </summary>
        public string Error { get; private set; }
        public bool IsInit { get; private set; }
        public string ServiceUrl { get; set; }
        public string Username { get; private set; }
        public string Password { get; private set; }
        public Guid SiteID { get; private set; }
        public bool UseFullLogging { get { return _UseFullLogging; } set { _UseFullLogging = value; } }
        /// <summary>
        /// When set, manual hours travel through each assignment's Number20 field instead of its
        /// ActualWork, both when sending and when receiving.
        /// </summary>
        public bool UseNo20 { get; set; }
        public bool KeepBaselineSynced { get; set; }

        public COL4()
        {
            // Error starts as an empty string rather than null.
            Error = string.Empty;
        }

        /// <summary>
        /// Loads the stored settings. False, with Error = PROMPTFORLOGIN, when no login is stored.
        /// </summary>
        public bool Init()
        {
            Error = string.Empty;
            // A missing value reads as an empty string, so the IsInit test below treats it as
            // unset.
            ServiceUrl = MyRegistry.Read(RegistryPath, "ServiceUrl") ?? string.Empty;
            Username = MyRegistry.Read(RegistryPath, "Username") ?? string.Empty;
            Password = MyRegistry.Read(RegistryPath, "Password") ?? string.Empty;
            Guid site;
            // The TryParse result is not checked, so a missing or non-guid value leaves SiteID as
            // Guid.Empty.
            Guid.TryParse(MyRegistry.Read(RegistryPath, "SiteID"), out site);
            SiteID = site;
            // Options are stored as bool.ToString text, so only the exact text "True" turns an
            // option on.
            _UseFullLogging = MyRegistry.Read(RegistryPath, "UseFullLogging") == bool.TrueString;
            UseNo20 = MyRegistry.Read(RegistryPath, "UseNo20") == bool.TrueString;
            KeepBaselineSynced = MyRegistry.Read(RegistryPath, "KeepBaselineSynced") == bool.TrueString;

            // No password is needed here: a stored user name and service address alone make the
            // object count as initialized.
            IsInit = !string.IsNullOrEmpty(Username) && !string.IsNullOrEmpty(ServiceUrl);
            if (!IsInit) Error = PROMPTFORLOGIN;
            return IsInit;
        }

        /// <summary>
        /// Writes only the three options, not the login. The &amp;&amp; stops at the first failed
        /// write, which leaves the later options unwritten and returns false.
        /// </summary>
        public bool SaveOptions()
        {
            return MyRegistry.Write(RegistryPath, "UseFullLogging", _UseFullLogging.ToString()) &&
                MyRegistry.Write(RegistryPath, "UseNo20", UseNo20.ToString()) &&
                MyRegistry.Write(RegistryPath, "KeepBaselineSynced", KeepBaselineSynced.ToString());
        }

        /// <summary>
        /// Checks the login with the service at ServiceUrl; on success it becomes the current login,
        /// and with save it is stored.
        /// </summary>
        public bool ValidateLogin(string user, string password, bool save, out bool FeatureProject, out bool FeatureResource)
        {
            FeatureProject = false;
            FeatureResource = false;
            // An empty user name fails before any request is sent.
            if (string.IsNullOrEmpty(user))
            {
                Error = "Please enter a user name.";
                return false;
            }
            // This request already carries User, so Call keeps these values instead of adding the
            // stored login.
            JObject answer = Call("login", new JObject { { "User", user }, { "Password", password } });
            if (answer == null) return false;

            // These casts throw when the answer lacks the members, so a successful login answer
            // has to contain FeatureProject, FeatureResource and SiteId.
            FeatureProject = (bool)answer["FeatureProject"];
            FeatureResource = (bool)answer["FeatureResource"];
            // The login becomes current before the save below. If the registry write then fails,
            // the method returns false while the object stays logged in with IsInit true.
            Username = user;
            Password = password;
            SiteID = (Guid)answer["SiteId"];
            IsInit = true;
            if (save)
            {
                // The service address is stored together with the login, because Init needs both
                // to set IsInit. The writes stop at the first failure, and Error then takes
                // MyRegistry.Error.
                if (!(MyRegistry.Write(RegistryPath, "ServiceUrl", ServiceUrl) && MyRegistry.Write(RegistryPath, "Username", user) &&
                    MyRegistry.Write(RegistryPath, "Password", password) && MyRegistry.Write(RegistryPath, "SiteID", SiteID.ToString())))
                {
                    Error = MyRegistry.Error;
                    return false;
                }
            }
            return true;
        }

        public pIndividual[] ReadIndividuals(string siteId, string filter)
        {
            JObject answer = Call("individuals", new JObject { { "SiteId", siteId }, { "Filter", filter } });
            // On failure this returns an empty array, so ImportResource can loop over it without a
            // null check and read Error for the reason.
            return answer == null ? new pIndividual[0] : answer["Individuals"].ToObject<pIndividual[]>();
        }

        public pProject[] ReadProjects()
        {
            JObject answer = Call("projects", new JObject());
            // Unlike ReadIndividuals, a failed call returns null here.
            return answer == null ? null : answer["Projects"].ToObject<pProject[]>();
        }

        /// <summary>
        /// All three out values stay null when the call fails.
        /// </summary>
        public bool GetImportProject(Guid pID, out pProject[] p, out pTask[] t, out pTaskIndividual[] ind)
        {
            p = null;
            t = null;
            ind = null;
            JObject answer = Call("import", new JObject { { "ProjectId", pID } });
            if (answer == null) return false;
            p = answer["Projects"].ToObject<pProject[]>();
            t = answer["Tasks"].ToObject<pTask[]>();
            ind = answer["Individuals"].ToObject<pTaskIndividual[]>();
            return true;
        }

        /// <summary>
        /// Sends an imported plan back (what MS Project changed on import) and applies the answer.
        /// </summary>
        public pProjectSync Boomerang(Project thisProject, Guid pID, DateTime? lastSync, out string pIDConcat)
        {
            pIDConcat = string.Empty;
            JObject answer = SendSync(thisProject, pID, lastSync, new List<DeletedItem>());
            // A failure throws with the service or network message instead of returning a flag.
            if (answer == null) throw new Exception(Error);
            // Joins the COL ids of every task in the answer with ';'; for example, two tasks give
            // "id1;id2".
            pIDConcat = string.Join(";", answer["Tasks"].ToObject<SyncTask[]>().Select(s => s.Id.ToString()));
            // Only the sync time is returned, because SendSync has already updated the plan.
            return new pProjectSync { LastSync = (DateTime)answer["LastSync"] };
        }

        /// <summary>
        /// Synchronizes the plan with COL both ways: sends the project, its changed tasks with their
        /// assignments, its resources and its deleted items, then takes in the service's answer.
        /// </summary>
        public bool Sync(Project thisProject, Application app, List<DeletedItem> delItems)
        {
            Task summary = thisProject.ProjectSummaryTask;
            // The summary task's guid in lower case identifies this plan among the deleted items.
            string guid = summary.Guid.ToLower();
            Guid? pID = null;
            // Text11 holds the plan's COL project id; without a valid guid there, pID stays null
            // and ProjectId is sent as null.
            if (Common.CheckGuid(summary.Text11)) pID = new Guid(summary.Text11);
            DateTime? lastSync = null;
            DateTime t0;
            // Text12 holds the last sync time as ISO text; empty or unparsable text sends LastSync
            // as null.
            if (Common.TryDateTimeFromISOString(summary.Text12, out t0)) lastSync = t0;

            OnProgress(string.Format("Sending {0} deleted tasks and {1} deleted resources and assignments to Connections Online.",
                Globals.ThisAddIn.DeletedItemCount(guid, delItems, DeletedItem.DeletedItemTypeEnum.ditTask),
                Globals.ThisAddIn.DeletedItemCount(guid, delItems, DeletedItem.DeletedItemTypeEnum.ditResource) + Globals.ThisAddIn.DeletedItemCount(guid, delItems, DeletedItem.DeletedItemTypeEnum.ditAssignment)));
            // Only this plan's deleted items are sent, matched by the lower-cased guid.
            JObject answer = SendSync(thisProject, pID, lastSync, delItems.Where(d => d.ProjectID.Equals(guid)).ToList());
            // On failure nothing below runs, so the deleted items, the flags and Text12 stay as
            // they were and the next Sync sends them again.
            if (answer == null) return false;

            // Deleted items and flags are cleared only after the service has accepted them. Text12
            // takes the service's LastSync before the file is saved, so the save keeps it.
            Globals.ThisAddIn.ClearDeletedItems(guid, delItems);
            OnProgress("Resetting Project Flags.");
            ClearFlags(thisProject);
            summary.Text12 = Common.getISODateWithTimezone((DateTime)answer["LastSync"]);
            OnProgress("Saving File...");
            Common.SaveProjectFile(thisProject);
            return true;
        }

        private JObject SendSync(Project thisProject, Guid? pID, DateTime? lastSync, List<DeletedItem> deleted)
        {
            Task summary = thisProject.ProjectSummaryTask;
            List<SyncTask> tasks = new List<SyncTask>();
            OnProgress("Collecting changed tasks.");
            foreach (Task t in thisProject.Tasks)
            {
                if (t == null) continue;
                // Skips tasks that are already linked (a guid in Text20) and not flagged as
                // changed in Flag20; unlinked tasks are sent whether flagged or not.
                if (!t.Flag20 && Common.CheckGuid(t.Text20)) continue;
                Task parent = t.OutlineParent;
                // The level-0 summary task counts as no parent, so first-level tasks get
                // ParentLocalId 0 and no ParentId.
                bool top = parent == null || parent.OutlineLevel == 0;
                // RankOrder is the last WBS segment, so WBS "2.3.5" gives 5. The dates are the
                // baseline and actual dates, each null through ToDate when MS Project's value is
                // not a date, and Milestone comes from Flag18.
                SyncTask s = new SyncTask
                {
                    LocalId = t.UniqueID,
                    Id = Common.CheckGuid(t.Text20) ? new Guid(t.Text20) : Guid.Empty,
                    ParentId = !top && Common.CheckGuid(parent.Text20) ? new Guid(parent.Text20) : (Guid?)null,
                    ParentLocalId = top ? 0 : parent.UniqueID,
                    RankOrder = Convert.ToInt32(t.WBS.Substring(t.WBS.LastIndexOf('.') + 1)),
                    Level = t.OutlineLevel,
                    Name = t.Name,
                    StartDateProjected = ToDate(t.BaselineStart),
                    EndDateProjected = ToDate(t.BaselineFinish),
                    StartDateActual = ToDate(t.ActualStart),
                    EndDateActual = ToDate(t.ActualFinish),
                    Milestone = t.Flag18 == true
                };
                List<string> people = new List<string>();
                foreach (Assignment a in t.Assignments)
                {
                    if (a == null) continue;
                    Resource r = thisProject.Resources[a.ResourceUniqueID];
                    // Manual hours come from Number20 with UseNo20, otherwise from ActualWork,
                    // which is in minutes; for example, 150 minutes gives 2.5.
                    double manual = UseNo20 ? a.Number20 : Convert.ToDouble(a.ActualWork) / 60;
                    // Each entry is "id|name|planned hours|manual hours" with invariant-culture
                    // numbers, so a decimal point is used whatever the locale;
                    // ProcessCOL4_ProcessTasks parses the entries back the same way.
                    people.Add(string.Join("|", r.Text20, r.Name, (Convert.ToDouble(a.BaselineWork) / 60).ToString(CultureInfo.InvariantCulture), manual.ToString(CultureInfo.InvariantCulture)));
                }
                // A task without assignments sends an empty string.
                s.PeopleResponsible = string.Join(";", people);
                tasks.Add(s);
            }
            int count;
            // GetResourcesPacket also returns the resource count, for the progress message; each
            // deleted item is sent as its type name with its two ids.
            JObject request = new JObject
            {
                { "ProjectId", pID },
                { "Name", thisProject.Name },
                { "StartDateProjected", ToDate(summary.BaselineStart) },
                { "EndDateProjected", ToDate(summary.BaselineFinish) },
                { "LastSync", lastSync },
                { "Tasks", JArray.FromObject(tasks) },
                { "Resources", GetResourcesPacket(thisProject, out count) },
                { "Deleted", JArray.FromObject(deleted.Select(d => new { Type = d.Type.ToString(), d.ID1, d.ID2 })) }
            };
            OnProgress(string.Format("Sending {0} tasks and {1} resources to Connections Online.", tasks.Count, count));
            JObject answer = Call("sync", request);
            // A failed call ends here with Error already set by Call.
            if (answer == null) return null;

            OnProgress("Updating the project from Connections Online.");
            pProject p = answer["Project"].ToObject<pProject>();
            // The answer's Tasks and Resources are passed on as JSON text; a false result also
            // returns null, so Sync treats it like a failed call.
            if (!ProcessCOL4(thisProject, p.Id, p.Name, p.Status, p.OrganizationId, p.OrganizationName, p.StartDateActual, p.EndDateActual,
                p.StartDateProjected, p.EndDateProjected, answer["Tasks"].ToString(), answer["Resources"].ToString(), true, Error, Globals.ThisAddIn.Application))
            {
                return null;
            }
            return answer;
        }

        private void ProcessCOL4_UpdateProjectInformation(Project thisProject, string Name, DateTime? Start, DateTime? Finish, Guid? pID, int Status, Guid? OrgID)
        {
            Task summary = thisProject.ProjectSummaryTask;
            // Only non-null ids overwrite Text11 and Text15, and only non-null dates overwrite the
            // baseline; the name and status are always written to Text13 and Text14.
            if (pID.HasValue) summary.Text11 = pID.Value.ToString();
            summary.Text13 = Name;
            summary.Text14 = Status.ToString();
            if (OrgID.HasValue) summary.Text15 = OrgID.Value.ToString();
            // ToShortDateString drops the time part and formats the date in the current culture.
            if (Start.HasValue) summary.BaselineStart = Start.Value.ToShortDateString();
            if (Finish.HasValue) summary.BaselineFinish = Finish.Value.ToShortDateString();
        }

        /// <summary>
        /// Takes in the people the answer names: their COL names, and a resource for each one the plan lacks.
        /// </summary>
        private void ProcessCOL4_ProcessResources(Project thisProject, string Resources)
        {
            // Each person is matched by COL id in Text20. A missing person is added with that id
            // and email, and every matched or added resource gets the COL full name in Text21.
            foreach (pIndividual i in JsonConvert.DeserializeObject<pIndividual[]>(Resources))
            {
                Resource r = FindResource(thisProject, i.Id.ToString());
                if (r == null)
                {
                    r = thisProject.Resources.Add(i.FullName);
                    r.Text20 = i.Id.ToString();
                    r.EMailAddress = i.Email;
                }
                r.Text21 = i.FullName;
            }
        }

        /// <summary>
        /// Takes in the service's answer: ids for the tasks it created, and the tasks changed, added
        /// or removed on its side since the last synchronization.
        /// </summary>
        private bool ProcessCOL4_ProcessTasks(Project thisProject, string Tasks)
        {
            // Entries are handled in the order they were sent. An "id" entry links a task that was
            // sent without an id, "delete" removes a linked task if it exists, and any other entry
            // updates a task or creates it.
            foreach (SyncTask s in JsonConvert.DeserializeObject<SyncTask[]>(Tasks))
            {
                Task t;
                if (s.Action == "id")
                {
                    t = thisProject.Tasks[s.LocalId];
                    // A UniqueID no longer found in the plan is skipped.
                    if (t != null) t.Text20 = s.Id.ToString();
                    continue;
                }
                t = FindTaskByGUID(thisProject, s.Id.ToString());
                if (s.Action == "delete")
                {
                    // Deleting a task that is not in the plan does nothing.
                    if (t != null) t.Delete();
                    continue;
                }
                if (t == null)
                {
                    int indent;
                    // A task new to the plan is inserted before the task that FindBeforeTask
                    // returns, or appended when there is none. It is then moved one step at a time
                    // until its outline level equals indent; for example, level 1 with indent 3
                    // indents twice.
                    Task before = FindBeforeTask(thisProject, s.ParentId.HasValue ? s.ParentId.Value.ToString() : string.Empty, s.RankOrder.ToString(), out indent);
                    t = before == null ? thisProject.Tasks.Add(s.Name) : thisProject.Tasks.Add(s.Name, before.ID);
                    for (int i = t.OutlineLevel; i < indent; i++) t.OutlineIndent();
                    for (int i = t.OutlineLevel; i > indent; i--) t.OutlineOutdent();
                    // Text20 links the new task, so later syncs find it by id and skip it unless
                    // it is flagged.
                    t.Text20 = s.Id.ToString();
                }
                t.Name = s.Name;
                // A projected date sets the task date and copies it to the baseline, so both match
                // the service's date.
                if (s.StartDateProjected.HasValue) { t.Start = s.StartDateProjected.Value.ToShortDateString(); t.BaselineStart = t.Start; }
                if (s.EndDateProjected.HasValue) { t.Finish = s.EndDateProjected.Value.ToShortDateString(); t.BaselineFinish = t.Finish; }
                if (s.StartDateActual.HasValue) t.ActualStart = s.StartDateActual.Value.ToShortDateString();
                if (s.EndDateActual.HasValue) t.ActualFinish = s.EndDateActual.Value.ToShortDateString();
                // The milestone state goes both to the task and to Flag18, the field that SendSync
                // reads.
                t.Milestone = s.Milestone;
                t.Flag18 = s.Milestone;
                foreach (string entry in (s.PeopleResponsible ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] parts = entry.Split('|');
                    // Entries without exactly four parts, and entries naming a resource that is
                    // not in the plan, are skipped.
                    Resource r = parts.Length == 4 ? FindResource(thisProject, parts[0]) : null;
                    if (r == null) continue;
                    // An existing assignment for that resource is reused; otherwise a new one is
                    // added.
                    Assignment a = FindAssignment(thisProject, t, parts[0]) ?? t.Assignments.Add(t.ID, r.ID, Type.Missing);
                    double planned = Convert.ToDouble(parts[2], CultureInfo.InvariantCulture);
                    double manual = Convert.ToDouble(parts[3], CultureInfo.InvariantCulture);
                    // Hours convert back to minutes, so 2.5 planned hours gives 150 for both the
                    // baseline and the current work.
                    a.BaselineWork = planned * 60;
                    a.Work = planned * 60;
                    // Manual hours go to Number20 with UseNo20; otherwise ActualWork is written,
                    // in minutes, only for active tasks.
                    if (UseNo20) a.Number20 = manual;
                    else if (t.Active) a.ActualWork = manual * 60;
                }
            }
            // This always returns true; errors from MS Project or from parsing are raised as
            // exceptions instead.
            return true;
        }

        /// <summary>
        /// Dates may come as a DateTime or as text. Null, and text that does not parse as a date,
        /// give null.
        /// </summary>
        private static DateTime? ToDate(object value)
        {
            DateTime d;
            if (value is DateTime) return (DateTime)value;
            if (value != null && DateTime.TryParse(value.ToString(), out d)) return d;
            return null;
        }

        /// <summary>
        /// Each message is logged when full logging is on and passed to any ProgressUpdate
        /// subscriber.
        /// </summary>
        private void OnProgress(string message)
        {
            if (_UseFullLogging) Log.LogToFile(message);
            if (ProgressUpdate != null) ProgressUpdate(this, new ProgressEventArgs(message, false));
        }

        /// <summary>
        /// Posts a request to the service, with the login. Null, with Error set, on failure.
        /// </summary>
        private JObject Call(string method, JObject request)
        {
            Error = string.Empty;
            // A request that brings its own User, as login does, keeps it; any other request gets
            // the stored user and password.
            if (request["User"] == null)
            {
                request["User"] = Username;
                request["Password"] = Password;
            }
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    // Trailing slashes are trimmed, so a ServiceUrl ending in '/' and the method
                    // name are joined by exactly one '/'.
                    string url = (ServiceUrl ?? string.Empty).TrimEnd('/') + "/" + method;
                    JObject answer = JObject.Parse(client.UploadString(url, request.ToString(Formatting.None)));
                    // An answer with a non-empty Error counts as a failure; an answer without an
                    // Error member counts as a success.
                    if (!string.IsNullOrEmpty((string)answer["Error"]))
                    {
                        Error = (string)answer["Error"];
                        return null;
                    }
                    return answer;
                }
            }
            catch (Exception e)
            {
                // Network errors, HTTP error statuses and unparsable answers all end up here, and
                // unlike service errors they are also written to the log.
                Error = "Could not reach Connections Online at " + ServiceUrl + ": " + e.Message;
                Log.LogToFile(Error);
                return null;
            }
        }
    }
}
