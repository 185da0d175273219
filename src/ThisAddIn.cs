namespace CalreNex
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Collections;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows.Forms;
    using Microsoft.Office.Tools;
    using Microsoft.Office.Interop.MSProject;
    using Office = Microsoft.Office.Core;
    
    
    [Microsoft.VisualStudio.Tools.Applications.Runtime.StartupObjectAttribute(0)]
    [System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public sealed partial class ThisAddIn : Microsoft.Office.Tools.AddInBase
    {
        public Microsoft.Office.Interop.MSProject.Application Application;

        #region ##### Local Variables #####
        public bool IsSyncing
        {
            get
            {
                return IsCOL4Sync;
            }
            set
            {
                IsCOL4Sync = value;
            }
        }
        Microsoft.Office.Core.CommandBarButton loginbutton = null;
        Microsoft.Office.Core.CommandBarButton syncbutton = null;
        Microsoft.Office.Core.CommandBarButton newbutton = null;
        Microsoft.Office.Core.CommandBarButton disconnectbutton = null;
        Microsoft.Office.Core.CommandBarButton resourcebutton = null;
        Microsoft.Office.Core.CommandBarButton AboutButton;
        Microsoft.Office.Core.CommandBarButton viewbutton = null;
        Microsoft.Office.Core.CommandBarButton copybutton = null;
        Microsoft.Office.Core.CommandBarButton optionsbutton = null;
        Microsoft.Office.Core.CommandBarButton validatebutton = null;
        COL4 oCOL = new COL4();
        bool FeatureProject = false;
        bool IsCOL4Sync = false;
        bool IsStartup = false;
        bool IsDisconnect = false;
        bool IsNewTask = false;
        bool IsImport = false;
        bool _BaselineUpToDate = false;
        object missing = Type.Missing;
        Office.CommandBarPopup COLMenu = null;
        List<DeletedItem> _DeletedItems = new List<DeletedItem>();
        List<int> _NewTasks = new List<int>();
        List<int> _NewResources = new List<int>();
        List<int> _LastSelTask = new List<int>();
        #endregion
        #region ##### MS Project Events #####
        private void Application_ProjectBeforeSave(Project pj, bool SaveAsUi, ref bool Cancel)
        {
            if (!IsLinkedToCOL()) return;

            AssignmentWorkaround();  // Check for duplicate assignments and add flags

            Cancel = false;
        }
        private void Application_ProjectAssignmentNew(Project pj, int ID)
        {
            if (!IsLinkedToCOL()) return;
            if (oCOL.UseFullLogging) Log.LogToFile("Application_ProjectAssignmentNew");

            if (!IsCOL4Sync) AddNewAssignment(ID);

            foreach (Task tsk in pj.Tasks)
            {
                if (tsk == null) { continue; }
                foreach (Assignment a in tsk.Assignments)
                {
                }
            }

            Common.GarbageCollection();
        }
        private string[] AddNewAssignment(int ID)
        {
            Project prj = Application.ActiveProject;
            if (prj == null) { Common.GarbageCollection(); return null; }

            string[] retVal = null;
            try
            {
                Task task = prj.ProjectSummaryTask;
                string assgmt = task.Text30;
                if (!string.IsNullOrEmpty(assgmt))
                {
                    assgmt += ";";   // separate by semicolon
                }
                assgmt += ID.ToString();
                task.Text30 = assgmt;

                retVal = assgmt.Split(';');
            }
            catch { Log.LogToFile("Could not add new assignment to Text30."); }

            Common.GarbageCollection();
            return retVal;
        }
        private string[] GetNewAssignments()
        {
            Project prj = Application.ActiveProject;
            if (prj == null) { Common.GarbageCollection(); return null; }

            string[] retVal = null;
            try
            {
                Task task = prj.ProjectSummaryTask;
                string assgmt = task.Text30;
                if (!string.IsNullOrEmpty(assgmt))
                {
                    retVal = assgmt.Split(';');
                }
            }
            catch { Log.LogToFile("Could not read new assignments from Text30."); }

            Common.GarbageCollection();
            return retVal;
        }
        private string[] RemoveNewAssignment(int idx)
        {
            Project prj = Application.ActiveProject;
            if (prj == null) { Common.GarbageCollection(); return null; }

            string newindexes = string.Empty;
            string[] newarr = null, arr = null;
            try
            {
                Task task = prj.ProjectSummaryTask;
                string assgmt = task.Text30;
                if (!string.IsNullOrEmpty(assgmt))
                {
                    arr = assgmt.Split(';');
                    for (int i = 0; i < arr.Length; i++)
                    {
                        if (arr[i] != idx.ToString())
                        {
                            newindexes += arr[i] + ";";
                        }
                    }
                    if (newindexes.Length > 0) newindexes = newindexes.Substring(0, newindexes.Length - 1); // remove trailing semicolon
                    task.Text30 = newindexes;
                    if (!string.IsNullOrEmpty(newindexes)) newarr = newindexes.Split(';');
                }
            }
            catch { Log.LogToFile("Could not remove new assignments from Text30."); }

            Common.GarbageCollection();
            return newarr;
        }
        private void AssignmentWorkaround()
        {
            if (Application.ActiveProject == null) return;
            try
            {
                string[] arr = GetNewAssignments();
                if (arr == null) return;

                foreach (Task task in Application.ActiveProject.Tasks)
                {
                    if (task == null) { continue; }
                    if (task.Flag20) continue;  // already dirty
                    foreach (Assignment asg in task.Assignments)
                    {
                        if (asg == null) { continue; }
                        if (arr.Contains(asg.UniqueID.ToString())) 
                        {
                            task.Flag20 = true;
                        }
                    }
                }
                ClearNewAssignments();
            }
            catch { Log.LogToFile("AssignmentWorkaround: Could not process new assignments (bug workaround)."); }

            Common.GarbageCollection();
        }
        private void ClearNewAssignments()
        {
            Project prj = Application.ActiveProject;
            if (prj == null) return;

            prj.ProjectSummaryTask.Text30 = "";
            Common.GarbageCollection();
        }
        private bool IsLinkedToCOL()
        {
            if (Application.ActiveProject != null)
            {
                Project thisProject = Application.ActiveProject;
                return Common.CheckGuid(thisProject.ProjectSummaryTask.Text11);
            }
            return false;
        }
        private void Application_WindowSelectionChange(Microsoft.Office.Interop.MSProject.Window Window, Selection sel, object selType)
        {
            if (!IsLinkedToCOL()) { Common.GarbageCollection(); return; }

            // Handle new task/resource views
            if (Application.ActiveProject != null)
            {
                if ((int)selType == (int)PjMouseDownSelect.pjSelectTask)
                {
                    ClearNewTasks(Application.ActiveProject);

                    // Handle multi task selection updates
                    if (sel.Tasks != null)
                    {
                        List<int> src = new List<int>();
                        foreach (Task t in sel.Tasks)
                        {
                            if (t != null)
                            {
                                src.Add(t.ID);
                            }
                        }
                        if (src.Count == _LastSelTask.Count)
                        {
                            IEnumerable<int> query = _LastSelTask.Intersect(src);
                            if (query.Count().Equals(src.Count))
                            {
                                // we have multiple selection in same rows from prior selection
                                foreach (Task t in sel.Tasks)
                                {
                                    if (t == null) { continue; }
                                    if (!t.Flag20) t.Flag20 = true;  // set flag - causes changed!
                                }
                            }
                        }
                        // track selection
                        _LastSelTask.Clear();
                        _LastSelTask.AddRange(src);
                    }
                }
                if ((int)selType == (int)PjMouseDownSelect.pjSelectResource) ClearNewResources(Application.ActiveProject);
            }
            Common.GarbageCollection();
        }
        private void Application_WindowViewChange(Microsoft.Office.Interop.MSProject.Window Window, Microsoft.Office.Interop.MSProject.View prevView, Microsoft.Office.Interop.MSProject.View newView, bool success)
        {
            if (Application.ActiveProject == null) { Common.GarbageCollection(); return; }

            if (!IsLinkedToCOL()) { Common.GarbageCollection(); return; }

            if (oCOL.UseFullLogging) Log.LogToFile("Application_WindowViewChange");

            if ((prevView.Type.Equals(PjItemType.pjTaskItem)) || (newView.Type.Equals(PjItemType.pjTaskItem)))
                ClearNewTasks(Application.ActiveProject);
            if ((prevView.Type.Equals(PjItemType.pjResourceItem)) || (newView.Type.Equals(PjItemType.pjResourceItem)))
                ClearNewResources(Application.ActiveProject);

            Common.GarbageCollection();
        }
        private void Application_ProjectResourceNew(Project pj, int ID)
        {
            if (!IsLinkedToCOL()) { Common.GarbageCollection(); return; }

            if (oCOL.UseFullLogging) Log.LogToFile("Application_ProjectResourceNew");
            if (!IsCOL4Sync)
            {
                _NewResources.Add(ID);
            }

            Common.GarbageCollection();
        }
        private void Application_ProjectTaskNew(Project pj, int ID)
        {
            if (!IsLinkedToCOL()) { Common.GarbageCollection(); return; }

            if (oCOL.UseFullLogging) Log.LogToFile("Application_ProjectTaskNew");
            if (!IsCOL4Sync)
            {
                IsNewTask = true; // indicate new task to suppress initial calculation field triggerings
                _NewTasks.Add(ID);
            }

            Common.GarbageCollection();
        }
        private void Application_ProjectBeforeClose(Project pj, ref bool Cancel)
        {
            if (pj == null) { Common.GarbageCollection(); return; }
            // check for unsaved deleted items
            if ((_DeletedItems.Count > 0) && (Common.CheckGuid(pj.ProjectSummaryTask.Text11)))
            {
                if (oCOL.UseFullLogging) Log.LogToFile("Application_ProjectBeforeClose and Connected");
                DialogResult result =
                  MessageBox.Show("There are items that have been deleted since the last synchronization to " +
                  "Connections Online.  If you exit now, these deleted items will not be removed from " +
                  "Connections Online.  Do you want to synchronize the project now?\n\nClick Yes to synchronize " +
                  "the project with Connections Online, click No to close without synchronizing these changes, or click Cancel to return to the file.",
                  "Deleted Items",
                  MessageBoxButtons.YesNoCancel);
                if (result == DialogResult.Cancel) { Cancel = true; Common.GarbageCollection(); return; }
                if (result == DialogResult.Yes)
                {
                    if (!StartSync(pj, true)) { Cancel = true; }
                    Common.GarbageCollection(); return;
                }
            }
            Common.GarbageCollection();
        }
        private void Application_ProjectBeforeAssignmentChange2(Assignment asg, PjAssignmentField Field, object NewVal, EventInfo Info)
        {
            if (IsDisconnect) { Common.GarbageCollection(); return; }

            if (!IsLinkedToCOL()) { Common.GarbageCollection(); return; }

            if (string.IsNullOrEmpty(asg.ResourceName)) { Common.GarbageCollection(); return; }

            if (oCOL.UseFullLogging) Log.LogToFile("Application_ProjectBeforeAssignmentChange2");

            if ((Field.Equals(PjAssignmentField.pjAssignmentFlag20)) || 
                (Field.Equals(PjAssignmentField.pjAssignmentTaskID)) || 
                (IsCOL4Sync) || (Field.Equals(PjAssignmentField.pjAssignmentNumber20) && (!oCOL.UseNo20)))
            {
                Common.GarbageCollection(); return; // otherwise, ignore assignment change events
            }

            // mark task as dirty

            Project prj = Application.ActiveProject;
            Tasks tasks = prj.Tasks;
            Task tsk = tasks[asg.TaskUniqueID];

            if ((tsk.Flag20) || (Field.ToString().Equals("pjTaskFlag20")))
            {
                Common.GarbageCollection(); return;
            }

            try { tsk.Flag20 = true; }
            catch { }
            MarkParentsDirty(tsk);

            Common.GarbageCollection();
        }
        private void Application_ProjectBeforeResourceChange2(Resource res, PjField Field, object NewVal, EventInfo Info)
        {
            if (IsDisconnect) { Common.GarbageCollection(); return; }

            if (!IsLinkedToCOL()) { Common.GarbageCollection(); return; }

            if ((res.Flag20) || (Field.ToString().Equals("pjResourceFlag20")) || (IsCOL4Sync))
            {
                Common.GarbageCollection(); return;
            }

            if (oCOL.UseFullLogging) Log.LogToFile("Application_ProjectBeforeResourceChange2");
            res.Flag20 = true; // resource mods isn't tracked in sync activity like assignments are
            if (!IsCOL4Sync & Application.ActiveProject != null)
            {
                ClearNewResources(Application.ActiveProject); // null sync status
            }
            Common.GarbageCollection();
        }
        private void Application_ProjectBeforeTaskChange2(Task tsk, PjField Field, object NewVal, EventInfo Info)
        {
            if (IsDisconnect || IsImport) { Common.GarbageCollection(); return; }

            if (!IsLinkedToCOL()) { Common.GarbageCollection(); return; }

            if ((Field.Equals(PjField.pjTaskFlag18)) ||
                (Field.Equals(PjField.pjTaskFlag19)) ||
                (Field.Equals(PjField.pjTaskBaselineWork)) || (Field.Equals(PjField.pjTaskNumber20)))
            {
                Common.GarbageCollection(); return;
            }

            if (Common.IsProjectSummaryTask(Application.ActiveProject, tsk) && 
                ((Field.Equals(PjField.pjTaskText11)) || 
                (Field.Equals(PjField.pjTaskText12)) ||
                (Field.Equals(PjField.pjTaskText14)) ||
                (Field.Equals(PjField.pjTaskText15))))
            {
                return;
            }

            if ((!IsNewTask) && (Field.Equals(PjField.pjTaskFlag20))) { Common.GarbageCollection(); return; }

            if (!tsk.Flag20) tsk.Flag20 = true; // indicate dirty

            if (oCOL.UseFullLogging) Log.LogToFile("Application_ProjectBeforeTaskChange2");
            if (!IsCOL4Sync & Application.ActiveProject != null)
            {
                ClearNewTasks(Application.ActiveProject);
            }

            if ((Field.Equals(PjField.pjTaskStart)) ||
                (Field.Equals(PjField.pjTaskFinish)) ||
                (Field.Equals(PjField.pjTaskWork)) ||
                (Field.Equals(PjField.pjTaskStartText)) ||
                (Field.Equals(PjField.pjTaskFinishText)))
                _BaselineUpToDate = false;

            if (
                (Field.Equals(PjField.pjTaskActualFinish)) ||
                (Field.Equals(PjField.pjTaskActualStart)) ||
                (Field.Equals(PjField.pjTaskActualWork)) ||
                (Field.Equals(PjField.pjTaskResourceNames)) ||
                (Field.Equals(PjField.pjTaskBaselineStart)) ||
                (Field.Equals(PjField.pjTaskBaselineFinish)) ||
                (Field.Equals(PjField.pjTaskBaselineStartText)) ||
                (Field.Equals(PjField.pjTaskBaselineFinishText)) ||
                (Field.Equals(PjField.pjTaskBaselineStartText)) ||
                (Field.Equals(PjField.pjTaskBaselineFinishText)) ||
                (Field.Equals(PjField.pjTaskDuration)) ||
                (Field.Equals(PjField.pjTaskDurationText)) ||
                (Field.Equals(PjField.pjTaskStart)) ||
                (Field.Equals(PjField.pjTaskFinish)) ||
                (Field.Equals(PjField.pjTaskWork)) ||
                (Field.Equals(PjField.pjTaskStartText)) ||
                (Field.Equals(PjField.pjTaskFinishText)) ||
                (IsNewTask)
                )
            {
                // mark parents as dirty for deployment to COL - must come after isdirty = true above
                MarkParentsDirty(tsk);

                IsNewTask = false; // trigger events are kicked off often by users but this clears it

            }

            if (Field.Equals(PjField.pjTaskPercentComplete))
            {
                int iPerc;
                if (int.TryParse(NewVal.ToString(), out iPerc))
                {
                    if ((tsk.PercentComplete != 100) && (iPerc.Equals(100)))
                    {
                        MarkParentsDirty(tsk);
                        IsNewTask = false;
                    }
                    if ((tsk.PercentComplete == 100) && (!iPerc.Equals(100)))
                    {
                        MarkParentsDirty(tsk);
                        IsNewTask = false;
                    }
                }
            }

            if (Field.Equals(PjField.pjTaskMilestone))
            {
                try
                {
                    tsk.Flag18 = (bool)NewVal;  // flag milestone tasks
                }
                catch { Log.LogToFile("Milestone Changed.  Could not set Flag18."); }
            }

            if (Field.Equals(PjField.pjTaskDurationText))
            {
                // Workaround for new issue in MS Project 2013 that causes duration changes to not be trigged
                try
                {
                    string[] durs = NewVal.ToString().Split(' ');
                    int retdur;
                    if (int.TryParse(durs[0], out retdur))
                    {
                        if (retdur.Equals(0)) { tsk.Flag18 = true; }
                        else { tsk.Flag18 = false; }
                    }
                }
                catch { }
            }

            Common.GarbageCollection();
        }
        private void MarkParentsDirty(Task tsk)
        {
            if (oCOL.UseFullLogging) Log.LogToFile("MarkParentsDirty");
            if (tsk.OutlineLevel.Equals(0)) // top summary level, set all as dirty
            {
                try
                {
                    Project prj = Application.ActiveProject;
                    Task summary = prj.ProjectSummaryTask;
                    if (!summary.Flag20)
                    {
                        summary.Flag20 = true;
                    }
                }
                catch { }
            }
            else
            {
                try
                {
                    Task task = tsk.OutlineParent;
                    while (task.OutlineLevel >= 1)
                    {
                        task.Flag20 = true;
                        if (task.OutlineParent == null) break;
                        task = task.OutlineParent;
                        if (!task.Summary) break;
                    }

                    foreach (Task thisTask in tsk.PredecessorTasks)
                    {
                        if (thisTask == null) { continue; }
                        if (!thisTask.Flag20) // so we don't mark dirty unneccesarily
                        {
                            thisTask.Flag20 = true;
                        }
                    }
                    foreach (Task thisTask in tsk.SuccessorTasks)
                    {
                        if (thisTask == null) { continue; }
                        if (!thisTask.Flag20) // so we don't mark dirty unneccesarily
                        {
                            thisTask.Flag20 = true;
                        }
                    }
                }
                catch { }
                Common.GarbageCollection();
            }

        }
        private void Application_ProjectBeforeAssignmentDelete2(Assignment asg, EventInfo Info)
        {
            if (Application.ActiveProject == null) { Common.GarbageCollection(); return; }

            if (IsCOL4Sync) { Common.GarbageCollection(); return; }

            if (!IsLinkedToCOL()) { Common.GarbageCollection(); return; }

            if (asg.TaskUniqueID < 0) { Common.GarbageCollection(); return; }

            if (asg.ResourceUniqueID < 0) { Common.GarbageCollection(); return; }

            if (oCOL.UseFullLogging) Log.LogToFile("Application_ProjectBeforeAssignmentDelete2");

            Project prj = Application.ActiveProject;
            Tasks tasks = prj.Tasks;
            Resources resources = prj.Resources;
            Task task = tasks[asg.TaskUniqueID];  // this stays dirty
            Resource res = resources[asg.ResourceUniqueID]; // but add the guid to the deleted items

            if (task.Text20 == string.Empty || !(Common.CheckGuid(task.Text20))) { Common.GarbageCollection(); return; }

            if (res.Text20 == string.Empty || !(Common.CheckGuid(res.Text20))) { Common.GarbageCollection(); return; }

            Task summary = prj.ProjectSummaryTask;
            if (!task.Flag20)  // only mark dirty when we need to, causes scrolling & slow performance
            {
                task.Flag20 = true;
                MarkParentsDirty(task);
            }

            // check for deletions
            if (AlreadyDeleted(summary.Guid.ToLower(), task.Text20.ToLower(), res.Text20.ToLower(), DeletedItem.DeletedItemTypeEnum.ditAssignment) == false)
            {
                DeletedItem item = new DeletedItem(summary.Guid.ToLower(), task.Text20.ToLower(), res.Text20.ToLower(), asg.UniqueID, DeletedItem.DeletedItemTypeEnum.ditAssignment);
                _DeletedItems.Add(item);
            }

            RemoveNewAssignment(asg.UniqueID);

            Common.GarbageCollection();
        }
        public bool AlreadyDeleted(string ProjectID, string id1, string id2, DeletedItem.DeletedItemTypeEnum type)
        {
            foreach (DeletedItem di in _DeletedItems)
            {
                if ((type.Equals(DeletedItem.DeletedItemTypeEnum.ditAssignment) || (int)type == 0) &&
                    (di.ProjectID.ToLower().Equals(ProjectID.ToLower())) &&
                    (di.Type.Equals(type)) &&
                    (di.ID1.ToLower() == id1.ToLower()) && (di.ID2.ToLower() == id2.ToLower()))
                {
                    Common.GarbageCollection();
                    return true;
                }
                // task and resource deletions match on ID1 alone
                if (((!type.Equals(DeletedItem.DeletedItemTypeEnum.ditAssignment)) && (di.ProjectID.ToLower().Equals(ProjectID.ToLower())) && (di.Type.Equals(type)) && (di.ID1.ToLower() == id1.ToLower())))
                {
                    Common.GarbageCollection();
                    return true;
                }
            }
            Common.GarbageCollection();
            return false;
        }
        private void Application_ProjectBeforeResourceDelete2(Resource res, EventInfo Info)
        {
            if (Application.ActiveProject == null) { Common.GarbageCollection(); return; }

            if ((string.IsNullOrEmpty(res.Text20)) || (!Common.CheckGuid(res.Text20))) { Common.GarbageCollection(); return; }

            if (IsCOL4Sync) { Common.GarbageCollection(); return; }

            if (!IsLinkedToCOL()) { Common.GarbageCollection(); return; }

            if (oCOL.UseFullLogging) Log.LogToFile("Application_ProjectBeforeResourceDelete2");

            Project prj = Application.ActiveProject;
            Task summary = prj.ProjectSummaryTask;
            if (AlreadyDeleted(summary.Guid.ToLower(), res.Text20.ToLower(), string.Empty, DeletedItem.DeletedItemTypeEnum.ditResource) == false)
            {
                DeletedItem item = new DeletedItem(summary.Guid.ToLower(), res.Text20.ToLower(), string.Empty, res.UniqueID, DeletedItem.DeletedItemTypeEnum.ditResource);
                _DeletedItems.Add(item);
            }
            if (res.Flag20) { res.Flag20 = false; }
            if (!IsCOL4Sync & Application.ActiveProject != null)
            {
                ClearNewResources(Application.ActiveProject); // remove sync state
            }

            Common.GarbageCollection();
        }
        private void Application_ProjectBeforeTaskDelete2(Task tsk, EventInfo Info)
        {
            if (Application.ActiveProject == null) { Common.GarbageCollection(); return; }

            if ((string.IsNullOrEmpty(tsk.Text20)) || (!Common.CheckGuid(tsk.Text20))) { Common.GarbageCollection(); return; }

            if (!IsLinkedToCOL()) { Common.GarbageCollection(); return; }

            // okay if we're syncing - deleted item will carry through
            if (IsCOL4Sync) { Common.GarbageCollection(); return; }

            if (oCOL.UseFullLogging) Log.LogToFile("Application_ProjectBeforeTaskDelete2");
            Project prj = Application.ActiveProject;
            Task summary = prj.ProjectSummaryTask;
            if (AlreadyDeleted(summary.Guid.ToLower(), tsk.Text20.ToLower(), string.Empty, DeletedItem.DeletedItemTypeEnum.ditTask) == false)
            {
                DeletedItem item = new DeletedItem(summary.Guid.ToLower(), tsk.Text20.ToLower(), string.Empty, tsk.UniqueID, DeletedItem.DeletedItemTypeEnum.ditTask);
                _DeletedItems.Add(item);
            }

            if (!IsCOL4Sync & Application.ActiveProject != null)
            {
                ClearNewTasks(Application.ActiveProject);
            }

            if (tsk.Flag20) { tsk.Flag20 = false; }

            Common.GarbageCollection();
        }
        #endregion

        #region ##### Startup Procedures #####
        private void ThisAddIn_Startup(object sender, System.EventArgs e)
        {
            oCOL.Init(); // stored login and options

            Office.CommandBar menubar = Application.CommandBars.ActiveMenuBar;
            COLMenu = (Office.CommandBarPopup)menubar.Controls.Add(Office.MsoControlType.msoControlPopup, missing, missing, missing, true);
            COLMenu.Caption = "&Connections Online";
            COLMenu.Tag = "COLMenu";
            loginbutton = AddMenuButton("Login", "DoLogin", "Log in to Connections Online", false);
            loginbutton.Click += new Office._CommandBarButtonEvents_ClickEventHandler(LoginButtonClick);
            syncbutton = AddMenuButton("Synchronize Now", "DoSync", "Synchronize this project with Connections Online", true);
            syncbutton.Click += new Office._CommandBarButtonEvents_ClickEventHandler(SyncButtonClick2);
            newbutton = AddMenuButton("New Project from Connections Online", "DoNew", "Create a new project from a Connections Online project", false);
            newbutton.Click += new Office._CommandBarButtonEvents_ClickEventHandler(NewSyncButtonClick2);
            resourcebutton = AddMenuButton("Import Resources", "DoResources", "Import Connections Online individuals as resources", false);
            resourcebutton.Click += new Office._CommandBarButtonEvents_ClickEventHandler(ResourceButtonClick);
            disconnectbutton = AddMenuButton("Disconnect", "DoDisconnect", "Stop synchronizing this project with Connections Online", false);
            disconnectbutton.Click += new Office._CommandBarButtonEvents_ClickEventHandler(DisconnectButtonClick);
            viewbutton = AddMenuButton("Set View", "DoView", "Show the Gantt Chart with the columns Connections Online uses", true);
            viewbutton.Click += new Office._CommandBarButtonEvents_ClickEventHandler(viewbutton_Click);
            copybutton = AddMenuButton("Copy Baseline", "DoBaseline", "Copy the scheduled dates and work into the Baseline", false);
            copybutton.Click += new Office._CommandBarButtonEvents_ClickEventHandler(copybutton_Click);
            optionsbutton = AddMenuButton("Options", "DoOptions", "Connections Online options", true);
            optionsbutton.Click += new Office._CommandBarButtonEvents_ClickEventHandler(optionsbutton_Click);
            AboutButton = AddMenuButton("About", "DoAbout", "About this add-in", false);
            AboutButton.Click += new Office._CommandBarButtonEvents_ClickEventHandler(AboutButton_Click);
            AddValidateButton();
            validatebutton.Click += new Office._CommandBarButtonEvents_ClickEventHandler(ValidateButtonClick);

            Application.ProjectBeforeSave += new _EProjectApp2_ProjectBeforeSaveEventHandler(Application_ProjectBeforeSave);
            Application.ProjectBeforeClose += new _EProjectApp2_ProjectBeforeCloseEventHandler(Application_ProjectBeforeClose);
            Application.ProjectTaskNew += new _EProjectApp2_ProjectTaskNewEventHandler(Application_ProjectTaskNew);
            Application.ProjectResourceNew += new _EProjectApp2_ProjectResourceNewEventHandler(Application_ProjectResourceNew);
            Application.ProjectAssignmentNew += new _EProjectApp2_ProjectAssignmentNewEventHandler(Application_ProjectAssignmentNew);
            Application.ProjectBeforeTaskChange2 += new _EProjectApp2_ProjectBeforeTaskChange2EventHandler(Application_ProjectBeforeTaskChange2);
            Application.ProjectBeforeResourceChange2 += new _EProjectApp2_ProjectBeforeResourceChange2EventHandler(Application_ProjectBeforeResourceChange2);
            Application.ProjectBeforeAssignmentChange2 += new _EProjectApp2_ProjectBeforeAssignmentChange2EventHandler(Application_ProjectBeforeAssignmentChange2);
            Application.ProjectBeforeTaskDelete2 += new _EProjectApp2_ProjectBeforeTaskDelete2EventHandler(Application_ProjectBeforeTaskDelete2);
            Application.ProjectBeforeResourceDelete2 += new _EProjectApp2_ProjectBeforeResourceDelete2EventHandler(Application_ProjectBeforeResourceDelete2);
            Application.ProjectBeforeAssignmentDelete2 += new _EProjectApp2_ProjectBeforeAssignmentDelete2EventHandler(Application_ProjectBeforeAssignmentDelete2);
            Application.WindowSelectionChange += new _EProjectApp2_WindowSelectionChangeEventHandler(Application_WindowSelectionChange);
            Application.WindowViewChange += new _EProjectApp2_WindowViewChangeEventHandler(Application_WindowViewChange);
            Common.GarbageCollection();
        }
        private Office.CommandBarButton AddMenuButton(string caption, string tag, string tooltip, bool beginGroup)
        {
            Office.CommandBarButton button = (Office.CommandBarButton)COLMenu.Controls.Add(Office.MsoControlType.msoControlButton, missing,
                missing, missing, missing);
            button.Style = Office.MsoButtonStyle.msoButtonCaption;
            button.Caption = caption;
            button.Tag = tag;
            button.BeginGroup = beginGroup;
            button.TooltipText = tooltip;
            return button;
        }
        private void ValidateButtonClick(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            CancelDefault = true;
            Project project = Application.ActiveProject;
            if (project == null)
            {
                MessageBox.Show("Please open a project before using this option.", "No Project", MessageBoxButtons.OK);
                return;
            }
            if (!IsLinkedToCOL())
            {
                MessageBox.Show("This project is not linked to Connections Online.  Use Synchronize Now to link it.", "Validate", MessageBoxButtons.OK);
                return;
            }
            if (!oCOL.IsInit) oCOL.Init();

            Cursor.Current = Cursors.WaitCursor;
            pProject[] p;
            pTask[] t;
            pTaskIndividual[] ind;
            if (!oCOL.GetImportProject(new Guid(project.ProjectSummaryTask.Text11), out p, out t, out ind))
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show("Could not validate the project against Connections Online.  " + oCOL.Error, "Validate", MessageBoxButtons.OK);
                return;
            }
            List<string> taskIds = t.Select(x => x.Id.ToString().ToLower()).ToList();
            List<string> peopleIds = oCOL.ReadIndividuals(oCOL.SiteID.ToString(), null).Select(x => x.Id.ToString().ToLower()).ToList();
            List<string> unknown = new List<string>();
            foreach (Task task in project.Tasks)
            {
                if (task == null) { continue; }
                if (Common.CheckGuid(task.Text20) && !taskIds.Contains(task.Text20.ToLower()))
                    unknown.Add("Task " + task.ID + " " + task.Name + " [" + task.Text20 + "]");
            }
            foreach (Resource resource in project.Resources)
            {
                if (resource == null) { continue; }
                if (Common.CheckGuid(resource.Text20) && !peopleIds.Contains(resource.Text20.ToLower()))
                    unknown.Add("Resource " + resource.Name + " [" + resource.Text20 + "]");
            }
            Cursor.Current = Cursors.Default;
            if (unknown.Count == 0)
                MessageBox.Show("All linked tasks and resources of this project are known to Connections Online.", "Validate", MessageBoxButtons.OK);
            else
                MessageBox.Show("These items are not known to Connections Online:\n\n" + string.Join("\n", unknown), "Validate", MessageBoxButtons.OK);
            Common.GarbageCollection();
        }
        private void ThisAddIn_Shutdown(object sender, System.EventArgs e)
        {
            if (_DeletedItems != null) { _DeletedItems.Clear(); }

            loginbutton = null;
            newbutton = null;
            syncbutton = null;
            disconnectbutton = null;
            resourcebutton = null;
            AboutButton = null;
            viewbutton = null;
            copybutton = null;
            optionsbutton = null;
            validatebutton = null;
            COLMenu = null;
            if (oCOL.UseFullLogging) Log.LogToFile("Shutdown Garbage Collection");
            Common.GarbageCollection();
        }
        private void AboutButton_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            Form frm = new AboutBox1();
            frm.ShowDialog();
            frm.Dispose();
            Common.GarbageCollection();
        }

        private void AddValidateButton()
        {
            validatebutton = null;
            GC.Collect();
            validatebutton = (Microsoft.Office.Core.CommandBarButton)COLMenu.Controls.Add(Microsoft.Office.Core.MsoControlType.msoControlButton, missing, 
                missing, missing, missing);
            validatebutton.Style = Microsoft.Office.Core.MsoButtonStyle.msoButtonCaption;
            validatebutton.Caption = "Validate";
            validatebutton.Tag = "DoValidate";
            validatebutton.BeginGroup = true;
            validatebutton.TooltipText = "Validate file against COL";
            Common.GarbageCollection();
        }
        private void optionsbutton_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            Form frm = new Options(oCOL);
            frm.ShowDialog();
            frm.Dispose();
            Common.GarbageCollection();
        }
        private void copybutton_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            if (MessageBox.Show("This option will set the Baseline with the latest Scheduled dates.  The Baseline is " +
                "synchronized with Connections Online Projected date information.\n\nPlease be aware that any Tasks that " +
                "contain Actual dates will lose Projected date information in this process because MS Project overwrites " +
                "the Scheduled dates with the Actual dates upon entry.  The only way to prevent this action is to cancel " +
                "this operation and update the Baseline dates manually for each task.\n\nPress OK to continue with updating " +
                "Baseline information, or press Cancel to exit without updating.", "Confirm", MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                if (oCOL.UseFullLogging) Log.LogToFile("User requested full Baseline Copy");
                CopyBaseline();
            }

            Common.GarbageCollection();
        }
        private bool CopyBaseline()
        {
            Microsoft.Office.Interop.MSProject.Application prjApp = Application;
            Project thisProject = prjApp.ActiveProject;
            string view = thisProject.CurrentView;
            if (!(view.ToLower().Contains("gantt")) && (!view.ToLower().Contains("task")))
            {
                SetView("&Gantt Chart",false); // have to change to the baseline before calling baselinesave
            }
            else
            {
                SetView(string.Empty, false);
            }
            CompareBaseline(thisProject);
            prjApp.BaselineSave(true);
            _BaselineUpToDate = true;
            Common.GarbageCollection();
            return true;
        }
        private void CompareBaseline(Project thisProject)
        {
            Task sumtsk = thisProject.ProjectSummaryTask;
            if (sumtsk != null)
            {
                if (sumtsk.BaselineStart.ToString() != sumtsk.Start.ToString() ||
                    sumtsk.BaselineFinish.ToString() != sumtsk.Finish.ToString() ||
                    sumtsk.BaselineWork.ToString() != sumtsk.Work.ToString())
                {
                    if (!sumtsk.Flag20) { sumtsk.Flag20 = true; } // dirty flag
                }
            }
            // tasks
            foreach (Task tsk in thisProject.Tasks)
            {
                if (tsk == null) { continue; }
                if (tsk.BaselineStart.ToString() != tsk.Start.ToString() ||
                    tsk.BaselineFinish.ToString() != tsk.Finish.ToString() ||
                    tsk.BaselineWork.ToString() != tsk.Work.ToString())
                {
                    if (!tsk.Flag20) { tsk.Flag20 = true; } // dirty flag
                }
            }
            Common.GarbageCollection();
        }
        private void viewbutton_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            Microsoft.Office.Interop.MSProject.Application prjApp = Application;
            Project thisProject = prjApp.ActiveProject;
            string view = thisProject.CurrentView;
            if (!(view.ToLower().Contains("gantt")) && (!view.ToLower().Contains("task")))
            {
                SetView("&Gantt Chart");
            }
            else
            {
                SetView(string.Empty);
            }
            Common.GarbageCollection();
        }
        private DialogResult ConfirmBaseline()
        {
            return MessageBox.Show("Would you like to set the Baseline before syncing to Connections?  This action will copy the Start/Finish/Work scheduled columns into Baseline Start/Finish/Work columns which will synchronize with Connections Online Projected information.\n\nPlease be aware that any Tasks that contain Actual dates will lose Projected date information in this process because MS Project overwrites the Scheduled dates with the Actual dates upon entry.  The only way to prevent this action is to cancel this operation and update the Baseline dates manually for each task before synchronization. \n\nPress Yes to update the Baseline, press No to synchronize with the current Baseline values, or press Cancel to exit the synchronization.", "Confirm Baseline", MessageBoxButtons.YesNoCancel);
        }

        private void NewSyncButtonClick2(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            DialogResult result;

            Project project = Application.Projects.Add();
            project.Name = "New MS Project " + Application.Projects.Count + " from Connections Online";

            Cursor.Current = Cursors.WaitCursor;
            if (project != null)
            {
                if (!oCOL.IsInit)
                {
                    if (!oCOL.Init())
                    {
                        if (oCOL.Error.Equals(oCOL.PROMPTFORLOGIN))
                        {
                            //first time?
                            Cursor.Current = Cursors.Default;
                            Form frm = new Login(oCOL);
                            result = frm.ShowDialog();
                            frm.Dispose();
                            if (result.Equals(DialogResult.Cancel))
                            {
                                CancelDefault = true;
                                Ctrl.Enabled = true;
                                Common.GarbageCollection();
                                return;  // no go
                            }
                        }
                    }
                }

                // Check login permissions
                bool blnDiscard = false;
                if (!oCOL.ValidateLogin(oCOL.Username, oCOL.Password, false, out FeatureProject, out blnDiscard))
                {
                    Cursor.Current = Cursors.Default;
                    Form frm = new Login(oCOL);
                    result = frm.ShowDialog();
                    frm.Dispose();
                    if (result.Equals(DialogResult.Cancel))
                    {
                        CancelDefault = true;
                        Ctrl.Enabled = true;
                        Common.GarbageCollection();
                        return;  // no go
                    }
                }
                else
                {
                    // check feature enabled
                    if (!FeatureProject)
                    {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show("This Connections Online site is not enabled.  Please contact the Connections Online administrator or enter a different login.",
                            "Site Not Available", MessageBoxButtons.OK);
                        Form frm = new Login(oCOL);
                        result = frm.ShowDialog();
                        frm.Dispose();
                        if (result.Equals(DialogResult.Cancel))
                        {
                            CancelDefault = true;
                            Ctrl.Enabled = true;
                            Common.GarbageCollection();
                            return;  // no go
                        }
                    }
                }

                Cursor.Current = Cursors.Default;
                IsImport = true;
                Form mapfrm = new Sync(oCOL, project, true);
                result = mapfrm.ShowDialog();
                mapfrm.Dispose();
                if (result.Equals(DialogResult.Cancel) || string.IsNullOrEmpty(project.ProjectSummaryTask.Text11))
                {
                    IsImport = false;
                    CancelDefault = true;
                    Ctrl.Enabled = true;
                    Common.GarbageCollection();
                    return;  // no go
                }
                IsImport = false;
            }
            else
            {
                MessageBox.Show("Could not create a new Project file.  Please check MS Project is open and functioning and try again.", "New Project", MessageBoxButtons.OK);
                CancelDefault = true;
                Ctrl.Enabled = true;
                Common.GarbageCollection();
                return;  // no go
            }
            IsCOL4Sync = true;
            var fp = new Progress(oCOL, Application.ActiveProject, Application, true, _DeletedItems,this);
            fp.FormClosed += new FormClosedEventHandler(fp_FormClosed);
            fp.Show();
            IsCOL4Sync = false;
            Cursor.Current = Cursors.Default;
            CancelDefault = true;
            Common.GarbageCollection();
        }
        private void SyncButtonClick2(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            Project thisProject = Application.ActiveProject;
            if (thisProject == null)
            {
                MessageBox.Show("Please open a project first.", "No Project", MessageBoxButtons.OK);
                CancelDefault = true;
                Ctrl.Enabled = true;
                Common.GarbageCollection();
                return;
            }
            StartSync(thisProject, false);
            Ctrl.Enabled = true;
            CancelDefault = true;
            Common.GarbageCollection();
            return;
        }
        private bool StartSync(Project thisProject, bool showmodal)
        {
            DialogResult result;
            bool blnNew = false;

            Cursor.Current = Cursors.WaitCursor;
            if (!oCOL.IsInit)
            {
                if (!oCOL.Init())
                {
                    if (oCOL.Error.Equals(oCOL.PROMPTFORLOGIN))
                    {
                        //first time?
                        Cursor.Current = Cursors.Default;
                        Form frm = new Login(oCOL);
                        result = frm.ShowDialog();
                        frm.Dispose();
                        if (result.Equals(DialogResult.Cancel)) { Common.GarbageCollection(); return false; }  // no go
                    }
                }
            }

            // Check login permissions
            bool blnDiscard;
            if (!oCOL.ValidateLogin(oCOL.Username, oCOL.Password, false, out FeatureProject, out blnDiscard))
            {
                Cursor.Current = Cursors.Default;
                Form frm = new Login(oCOL);
                result = frm.ShowDialog();
                frm.Dispose();
                if (result.Equals(DialogResult.Cancel)) { Common.GarbageCollection(); return false; }  // no go 
            }
            else
            {
                // check feature enabled
                if (!FeatureProject)
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("This Connections Online site is not enabled.  Please contact the Connections Online administrator or enter a different login.", 
                        "Site Not Available", MessageBoxButtons.OK);
                    Form frm = new Login(oCOL);
                    result = frm.ShowDialog();
                    frm.Dispose();
                    if (result.Equals(DialogResult.Cancel)) { Common.GarbageCollection(); return false; }  // no go 
                }
            }
            ClearNewResources(thisProject);
            ClearNewTasks(thisProject);

            Cursor.Current = Cursors.WaitCursor;
            if (string.IsNullOrEmpty(thisProject.ProjectSummaryTask.Text11))
            {
                thisProject.ProjectSummaryTask.Text11 = string.Empty;
            }
            // NEW LINK
            if (!Common.CheckGuid(thisProject.ProjectSummaryTask.Text11)) // bring up form for new link OR adding sync key to existing?
            {
                blnNew = true;
                if (oCOL.KeepBaselineSynced == true) // auto-update baseline
                {
                    Log.LogToFile("Automatic baseline copy before new synchronization");
                    if (CopyBaseline() == false) { Common.GarbageCollection(); return false; }
                }
                else
                {
                    if (_BaselineUpToDate == false) // not sure baseline was just automagically updated
                    {
                        DialogResult confirm = ConfirmBaseline();
                        if (confirm.Equals(DialogResult.Cancel)) { Common.GarbageCollection(); return false; }
                        if (confirm.Equals(DialogResult.Yes))
                        {
                            if (CopyBaseline() == false) { Common.GarbageCollection(); return false; }
                        }
                    }
                }
                Cursor.Current = Cursors.Default;
                Form mapfrm = new Sync(oCOL, thisProject, false);
                result = mapfrm.ShowDialog();
                mapfrm.Dispose();
                if (result.Equals(DialogResult.Cancel)) { Common.GarbageCollection(); return false; }
            }
            Cursor.Current = Cursors.WaitCursor;
            // check to make sure there are no missing
            // resources
            foreach (Resource resource in thisProject.Resources)
            {
                if (resource == null) { continue; }
                if (string.IsNullOrEmpty(resource.Name)) { continue; }
                if (!Common.CheckGuid(resource.Text20))
                {
                    //first time?
                    Cursor.Current = Cursors.Default;
                    Form frm = new Resource3(thisProject, oCOL, 
                        "All resources have not been mapped to Connections Online.  Please do this and try again.");
                    result = frm.ShowDialog();
                    frm.Dispose();
                    if (result.Equals(DialogResult.Cancel)) { Common.GarbageCollection(); return false; }
                }
            }

            // do we need to update the baseline before uploading?
            Cursor.Current = Cursors.WaitCursor;
            if (oCOL.KeepBaselineSynced == true && blnNew==false)  // automatically update the baseline first
            {
                Log.LogToFile("Automatic baseline copy before not-new synchronization");
                if (CopyBaseline() == false) { Common.GarbageCollection(); return false; }
            }

            AssignmentWorkaround();

            // otherwise, resource mapping is done
            // open the progress form AND synchronize 
            Progress fp = new Progress(oCOL, Application.ActiveProject, Application, false, _DeletedItems,this);
            fp.FormClosed += new FormClosedEventHandler(fp_FormClosed);
            IsCOL4Sync = true;
            if (showmodal)
                fp.ShowDialog();
            else 
                fp.Show();
            IsCOL4Sync = false;
            Common.GarbageCollection();
            return fp.RetVal;
        }

        private bool AlreadyExists(Project p, string colID, int ID)
        {
            foreach (Task tsk in p.Tasks)
            {
                if (tsk == null) { continue; }
                if (tsk.Text20 == colID)
                {
                    if (tsk.UniqueID != ID)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void ClearNewTasks(Project thisProject)
        {
            // clear new tasks if the Guid already exists 
            //  like when adding a new task above the cursor, a slight change in the flow of MS Project 2013 causes it to copy the Guid into both
            //  this technique could have other unknown consequences, so we'll only apply it to newly created tasks and resources 
            try
            {
                if (_NewTasks.Count > 0)
                {
                    if (oCOL.UseFullLogging) Log.LogToFile("Clear New Tasks");
                    Tasks tasks = thisProject.Tasks;
                    if (tasks != null)
                    {
                        foreach (int NewTaskID in _NewTasks)
                        {
                            Task task = tasks[NewTaskID];
                            if (task != null)
                            {
                                if (!string.IsNullOrEmpty(task.Text20))
                                {
                                    if (AlreadyExists(thisProject, task.Text20, task.UniqueID))
                                    {
                                        if (oCOL.UseFullLogging) Log.LogToFile("ClearNewTask: Clearing Guid from Task " + task.Name);
                                        task.Text20 = string.Empty;
                                    }
                                }
                                if (!task.Flag20) { task.Flag20 = true; }
                            }
                        }
                    }
                    _NewTasks.Clear();
                }
            }
            catch { }
            Common.GarbageCollection();
        }
        private void ClearNewResources(Project thisProject)
        {
            try
            {
                if (_NewResources.Count > 0)
                {
                    Resources resources = thisProject.Resources;
                    foreach (int NewResourceID in _NewResources)
                    {
                        Resource resource = resources[NewResourceID];
                        if (resource != null)
                        {
                            if (!string.IsNullOrEmpty(resource.Text20)) resource.Text20 = string.Empty;
                            if (!resource.Flag20) resource.Flag20 = true;
                        }
                    }
                    _NewResources.Clear();
                } 
            }
            catch { }           
            Common.GarbageCollection();
        }

        private void fp_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                Form fp = (Form)sender;
                fp.Visible = false;
                if (!fp.Modal) fp.Dispose();  // disposing a modal form inside its own ShowDialog fails; the collector takes it
            }
            catch { }
            IsCOL4Sync = false;
            syncbutton.Enabled = true;
            newbutton.Enabled = true;
            Cursor.Current = Cursors.Default;
            Common.GarbageCollection();
        }
        private void LoginButtonClick(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            oCOL.Init();

            Form frm = new Login(oCOL);
            frm.ShowDialog();
            frm.Dispose();
            CancelDefault = true;
            Common.GarbageCollection();
        }
        private void ResourceButtonClick(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            Cursor.Current = Cursors.WaitCursor;
            if (Application.ActiveProject == null)
            {
                MessageBox.Show("Please open a project file before using this option.", "Import Resources", MessageBoxButtons.OK);
                Ctrl.Enabled = true;
                Cursor.Current = Cursors.Default;
                Common.GarbageCollection();
                return;
            }
            oCOL.Init();
            Cursor.Current = Cursors.Default;
            if (!IsCOL4Sync & Application.ActiveProject != null)
            {
                ClearNewResources(Application.ActiveProject);
            }
            Form frm = new ImportResource(oCOL, Application.ActiveProject);
            frm.ShowDialog();
            frm.Dispose();
            CancelDefault = true;
            Ctrl.Enabled = true;
            Common.GarbageCollection();
        }

        private void SetView(string view="", bool addcols=true)
        {
            Microsoft.Office.Interop.MSProject.Application prjApp = Application;
            Project thisProject = prjApp.ActiveProject;
            if (!string.IsNullOrEmpty(view)) prjApp.ViewApplyEx(view);
            if (addcols)
            {
                // Turn off Screen Updates
                prjApp.ScreenUpdating = false;
                thisProject.DisplayProjectSummaryTask = true;

                try { prjApp.SelectTaskCell(1, "Work", false); }
                catch { prjApp.TableEditEx(Name: "&Entry", TaskTable: true, Create: false, OverwriteExisting: true, NewName: "", NewFieldName: "Work", Width: 20,
                    ShowInMenu: true, LockFirstColumn: true, DateFormat: 255, RowHeight: 1); }
                try { prjApp.SelectTaskCell(1, "Actual Start", false); }
                catch { prjApp.TableEditEx(Name: "&Entry", TaskTable: true, Create: false, OverwriteExisting: true, NewName: "", NewFieldName: "Actual Start", Width: 20,
                    ShowInMenu: true, LockFirstColumn: true, DateFormat: 255, RowHeight: 1); }
                try { prjApp.SelectTaskCell(1, "Actual Finish", false); }
                catch { prjApp.TableEditEx(Name: "&Entry", TaskTable: true, Create: false, OverwriteExisting: false, NewName: "", NewFieldName: "Actual Finish", Width: 20,
                    ShowInMenu: true, LockFirstColumn: true, DateFormat: 255, RowHeight: 1); }
                try { prjApp.SelectTaskCell(1, "Baseline Start", false); }
                catch { prjApp.TableEditEx(Name: "&Entry", TaskTable: true, Create: false, OverwriteExisting: false, NewName: "", NewFieldName: "Baseline Start", Width: 20,
                    ShowInMenu: true, LockFirstColumn: true, DateFormat: 255, RowHeight: 1); }
                try { prjApp.SelectTaskCell(1, "Baseline Finish", false); }
                catch { prjApp.TableEditEx(Name: "&Entry", TaskTable: true, Create: false, OverwriteExisting: false, NewName: "", NewFieldName: "Baseline Finish", Width: 20,
                    ShowInMenu: true, LockFirstColumn: true, DateFormat: 255, RowHeight: 1); }
                try { prjApp.SelectTaskCell(1, "Baseline Work", false); }
                catch { prjApp.TableEditEx(Name: "&Entry", TaskTable: true, Create: false, OverwriteExisting: false, NewName: "", NewFieldName: "Baseline Work", Width: 20,
                    ShowInMenu: true, LockFirstColumn: true, DateFormat: 255, RowHeight: 1); }
                try { prjApp.SelectTaskCell(1, "Milestone", false); }
                catch { prjApp.TableEditEx(Name: "&Entry", TaskTable: true, Create: false, OverwriteExisting: false, NewName: "", NewFieldName: "Milestone", Width: 20,
                    ShowInMenu: true, LockFirstColumn: true, DateFormat: 255, RowHeight: 1); }

                prjApp.TableApply("&Entry");
                prjApp.SelectTaskField(1, "Start"); // click on the first column and the reset scrolling
            }
            prjApp.ScreenUpdating = true;
            Common.GarbageCollection();
        }
        private void DisconnectButtonClick(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        { 
            CancelDefault = true;

            Project project = Application.ActiveProject;
            if (project == null) {
                MessageBox.Show("Please open a project before using this option.", "No Project", MessageBoxButtons.OK);
                Ctrl.Enabled = true;
                Common.GarbageCollection();
                return;
            }

            Task thisTask = project.ProjectSummaryTask;

            IsDisconnect = true;

            Cursor.Current = Cursors.WaitCursor;
            if (MessageBox.Show("Are you sure you wish to no longer synchronize this file with Connections Online?  This will cause your Project file to save.  \n\nNote: The Connections Online project will not be removed or altered by disconnecting.",
                "Confirm Disconnect", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                try {
                    Log.LogToFile("Disconnect Project from COL started: " + project.FullName + " [" + thisTask.Text11.ToString() + "]");
                } catch { }
                try {

                    thisTask.Text11 = string.Empty;
                    thisTask.Text12 = string.Empty;
                    thisTask.Text13 = string.Empty;
                    thisTask.Text14 = string.Empty;
                    thisTask.Text15 = string.Empty;
                    // resource
                    foreach (Resource resource in project.Resources)
                    {
                        if (resource == null) { continue; }
                        if (string.IsNullOrEmpty(resource.Name)) { continue; }
                        if (resource.Flag20) resource.Flag20 = false; // clear sync flag
                    }
                    // task
                    foreach (Task task in project.Tasks)
                    {

                        if (task == null) { continue; }
                        task.Text20 = string.Empty;
                        task.Text21 = string.Empty;
                        if (task.Flag20) task.Flag20 = false; // clear sync flag
                        foreach (Assignment assignment in task.Assignments)
                        {
                            if (assignment == null) { continue; }
                            assignment.Text20 = string.Empty;
                            assignment.Text21 = string.Empty;
                        }
                    }
                    Common.SaveProjectFile(project);
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("This project has been successfully disconnected from Connections Online.  Use the " +
                    "Synchronize Now button to establish a new link.", "Disconnect", MessageBoxButtons.OK);
                    try {
                        Log.LogToFile("Disconnect completed: " + project.FullName);
                    } catch { }
                }
                catch (Exception err)
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Could not disconnect the project due to error: " + err.Message, "Error", MessageBoxButtons.OK);
                }
            }
            Cursor.Current = Cursors.Default;
            IsDisconnect = false;
            Common.GarbageCollection();
        }
        #endregion

        #region VSTO generated code
        private void InternalStartup()
        {
            this.Startup += new System.EventHandler(ThisAddIn_Startup);
            this.Shutdown += new System.EventHandler(ThisAddIn_Shutdown);
        }
        #endregion

        #region Designer generated code
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public ThisAddIn(global::Microsoft.Office.Tools.Factory factory, global::System.IServiceProvider serviceProvider) : 
                base(factory, serviceProvider, "AddIn", "ThisAddIn")
        {
            Globals.Factory = factory;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void Initialize()
        {
            base.Initialize();
            this.Application = this.GetHostItem<Microsoft.Office.Interop.MSProject.Application>(typeof(Microsoft.Office.Interop.MSProject.Application), "Application");
            Globals.ThisAddIn = this;
            global::System.Windows.Forms.Application.EnableVisualStyles();
            this.InitializeCachedData();
            this.InitializeControls();
            this.InitializeComponents();
            this.InitializeData();
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void FinishInitialization()
        {
            this.InternalStartup();
            this.OnStartup();
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void InitializeDataBindings()
        {
            this.BeginInitialization();
            this.BindToData();
            this.EndInitialization();
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeCachedData()
        {
            if ((this.DataHost == null))
            {
                return;
            }
            if (this.DataHost.IsCacheInitialized)
            {
                this.DataHost.FillCachedData(this);
            }
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeData()
        {
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private void BindToData()
        {
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private void StartCaching(string MemberName)
        {
            this.DataHost.StartCaching(this, MemberName);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private void StopCaching(string MemberName)
        {
            this.DataHost.StopCaching(this, MemberName);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool IsCached(string MemberName)
        {
            return this.DataHost.IsCached(this, MemberName);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private void BeginInitialization()
        {
            this.BeginInit();
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private void EndInitialization()
        {
            this.EndInit();
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeControls()
        {
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeComponents()
        {
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool NeedsFill(string MemberName)
        {
            return this.DataHost.NeedsFill(this, MemberName);
        }
        #endregion
    }
}
