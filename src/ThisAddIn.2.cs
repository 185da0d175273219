namespace CalreNex
{
    using Microsoft.Office.Interop.MSProject;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Office.Core;

    /// <summary>
    /// This partial class handles MSP events.
    /// </summary>
    public partial class ThisAddIn
    {
        /// <summary>
        /// Handles the ProjectBeforeSave event to distinguish between file actions.
        /// </summary>
        /// <param name="pj">Project reference.</param>
        /// <param name="SaveAsUi">Flag whether the Save As dialog is launched.</param>
        /// <param name="Cancel">Cancels this invocation.</param>
        private void Application_ProjectBeforeSave(Project pj, bool SaveAsUi, ref bool Cancel)
        {
            if (!this.IsLinkedToCOL())
            {
                return;
            }

            this.AssignmentWorkaround(); // For bug workaround code
            Cancel = false;
        }

        /// <summary>
        /// Handles the ProjecAssignmentNew event to log Assignment IDs.
        /// </summary>
        /// <param name="pj">Project reference.</param>
        /// <param name="ID">New Assignment UniqueID.</param>
        /// <remarks>This event will log every new Assignment's UniqueID into a collection for difference comparison later.</remarks>
        private void Application_ProjectAssignmentNew(Project pj, int ID)
        {
            if (!this.IsLinkedToCOL())
            {
                return;
            }

            if (oCOL.UseFullLogging) Log.LogToFile("Application_ProjectAssignmentNew");
            if (!this.IsCOL4Sync)
            {
                AddNewAssignment(ID);
            }

            foreach (Task t in pj.Tasks)
            {
                if (t != null)
                {
                    foreach (Assignment asg in t.Assignments)
                    {
                    }
                }
            }

            Common.GarbageCollection();
        }

        private string[] AddNewAssignment(int ID)
        {
            Project p = Application.ActiveProject;
            if (p == null)
            {
                Common.GarbageCollection();
                return null;
            }

            string[] newvalues = null;
            
            try
            {
                Task tsk = p.ProjectSummaryTask;

                string newval = tsk.Text30;

                if (!string.IsNullOrEmpty(newval))
                {
                    newval += ";";
                }

                newval += ID.ToString();

                tsk.Text30 = newval;

                newvalues = newval.Split(';');
            }
            catch
            {
                Log.LogToFile("Could not add new assignment to Text30.");
            }

            Common.GarbageCollection();

            return newvalues;
        }

        private string[] GetNewAssignments()
        {
            Project p = Application.ActiveProject;
            if (p == null)
            {
                Common.GarbageCollection();
                return null;
            }

            string[] newvalues = null;

            try
            {
                string tmp = p.ProjectSummaryTask.Text30;
             
                if (!string.IsNullOrEmpty(tmp))
                {
                    newvalues = tmp.Split(';');
                }
            }
            catch
            {
                Log.LogToFile("Could not read new assignments from Text30.");
            }

            Common.GarbageCollection();

            return newvalues;
        }

        private string[] RemoveNewAssignment(int idx)
        {
            Project p = Application.ActiveProject;
            if (p == null)
            {
                Common.GarbageCollection();
                return null;
            }

            string tmp = String.Empty;

            string[] returnvalues = null;

            string[] iv = null;

            try
            {
                Task tsk = p.ProjectSummaryTask;
                
                string val = tsk.Text30;

                if (!string.IsNullOrEmpty(val))
                {
                    iv = val.Split(';');

                    for (int i = 0; i < iv.Length; i++)
                    {
                        if (iv[i] != idx.ToString())
                        {
                            tmp += iv[i] + ";";
                        }
                    }

                    if (tmp.Length > 0)
                    {
                        tmp = tmp.Substring(0, tmp.Length - 1);
                    }

                    tsk.Text30 = tmp;

                    if (!string.IsNullOrEmpty(tmp))
                    {
                        returnvalues = tmp.Split(';');
                    }
                }
            }
            catch
            {
                Log.LogToFile("Could not remove new assignments from Text30.");
            }

            Common.GarbageCollection();

            return returnvalues;
        }

        private void AssignmentWorkaround()
        {
            // This function checks to see if there are pending assignments that don't
            // get marks for the Flag20 property.  It is a bug.  It is very slow but
            // having a few assignments in your project reduces the problem.

            // Because it is very slow, we only need to perform this function before a
            // project save.  After that, sync and before save are the only save events.

            if (this.Application.ActiveProject == null)
            {
                return;
            }

            try
            {
                string [] iv = GetNewAssignments();

                if (iv == null)
                {
                    return;
                }

                // Check tasks
                foreach (Task t in this.Application.ActiveProject.Tasks)
                {
                    if (t != null)
                    {
                        if (t.Flag20 == false)
                        {
                            foreach (Assignment asg in t.Assignments)
                            {
                                if (asg != null)
                                {
                                    if (iv.Contains(asg.UniqueID.ToString()))
                                    {
                                        t.Flag20 = true;
                                    }
                                }
                            }
                        }
                    }
                }

                ClearNewAssignments();
            }
            catch
            {
                Log.LogToFile("AssignmentWorkaround: Could not process new assignments (bug workaround).");
            }

            Common.GarbageCollection();
        }

        private void ClearNewAssignments()
        {
            Project p = Application.ActiveProject;
            if (p == null)
            {
                return;
            }

            p.ProjectSummaryTask.Text30 = "";

            Common.GarbageCollection();
        }

        /// <summary>
        /// Determines whether the project file is linked to Connections Online.
        /// </summary>
        /// <returns></returns>
        private bool IsLinkedToCOL()
        {
            return ((this.Application.ActiveProject != null) && Common.CheckGuid(this.Application.ActiveProject.ProjectSummaryTask.Text11));
        }


        /// <summary>
        /// Handles the Window Selection Change event.
        /// </summary>
        /// <param name="Window">The Window that the selection occurred in.</param>
        /// <param name="sel">The current selection.</param>
        /// <param name="selType">The type of the selection.</param>
        /// <remarks>
        ///     <para>This event will clear styling on new tasks when a new selection occurs.</para>
        ///     <para>This event has been extended in this solution.  The added code will clear the new flag attribute from tasks.</para>
        /// </remarks>
        private void Application_WindowSelectionChange(Window Window, Selection sel, object selType)
        {
            if (!this.IsLinkedToCOL())
            {
                Common.GarbageCollection();
                return;
            }

            if (this.Application.ActiveProject != null)
            {
                // Task selection
                if ((int)selType == 0)
                {
                    this.ClearNewTasks(this.Application.ActiveProject);

                    if (sel.Tasks != null)
                    {
                        List<int> tsk = new List<int>();

                        foreach (Task t in sel.Tasks)
                        {
                            if (t != null)
                            {
                                tsk.Add(t.ID);
                            }
                        }

                        // When the count is the same for both tasks, there are only a few things that
                        // could be happening:
                        // 1) The last selection was all new tasks that need custom styles removed
                        // 2) The head or tail was deleted in the selection
                        // 3) The user is switching the direction of the tasks being highlighted.
                        if (tsk.Count == this._LastSelTask.Count)
                        {
                            if (this._LastSelTask.Intersect(tsk).Count().Equals(tsk.Count))
                            {
                                foreach (Task t in sel.Tasks)
                                {
                                    if (t != null)
                                    {
                                        // New tasks need to have the styling removed
                                        if (!t.Flag20)
                                        {
                                            t.Flag20 = true;
                                        }
                                    }
                                }
                            }
                        }

                        this._LastSelTask.Clear();
                        this._LastSelTask.AddRange(tsk);
                    }
                }

                // Resource selection
                if ((int)selType == 1)
                {
                    this.ClearNewResources(this.Application.ActiveProject);
                }
            }

            Common.GarbageCollection();
        }

        /// <summary>
        /// Handles the Window View Change event.
        /// </summary>
        /// <param name="Window">The Window that the change occurred in.</param>
        /// <param name="prevView">The previous view.</param>
        /// <param name="newView">The new view.</param>
        /// <param name="success">Success or fail.</param>
        /// <remarks>This event has been extended to clear new Task styling.</remarks>
        private void Application_WindowViewChange(Window Window, View prevView, View newView, bool success)
        {
            if (this.Application.ActiveProject == null)
            {
                Common.GarbageCollection();
                return;
            }

            if (!this.IsLinkedToCOL())
            {
                Common.GarbageCollection();
                return;
            }

            if (oCOL.UseFullLogging) Log.LogToFile("Application_WindowViewChange");

            if (prevView.Type.Equals(PjItemType.pjTaskItem) || newView.Type.Equals(PjItemType.pjTaskItem))
            {
                this.ClearNewTasks(this.Application.ActiveProject);
            }

            if (prevView.Type.Equals(PjItemType.pjResourceItem) || newView.Type.Equals(PjItemType.pjResourceItem))
            {
                this.ClearNewResources(this.Application.ActiveProject);
            }

            Common.GarbageCollection();
        }

        /// <summary>
        /// Handles the ProjectResourceNew event to log Resource IDs.
        /// </summary>
        /// <param name="pj">Project reference.</param>
        /// <param name="ID">New Resource UniqueID.</param>
        /// <remarks>This event will log every new Resource's UniqueID into a collection for difference comparison later.</remarks>
        private void Application_ProjectResourceNew(Project pj, int ID)
        {
            if (!this.IsLinkedToCOL())
            {
                Common.GarbageCollection();
                return;
            }

            if (oCOL.UseFullLogging) Log.LogToFile("Application_ProjectResourceNew");
            if (!this.IsCOL4Sync)
            {
                this._NewResources.Add(ID);
            }

            Common.GarbageCollection();
        }

        /// <summary>
        /// Handles the ProjectTaskNew event to log Task IDs.
        /// </summary>
        /// <param name="pj">Project reference.</param>
        /// <param name="ID">New Task UniqueID.</param>
        /// <remarks>This event assists new tasks when additional tasks are created together.  MS Project does not flag a task as new unless flagged in this manner.</remarks>
        private void Application_ProjectTaskNew(Project pj, int ID)
        {
            if (!this.IsLinkedToCOL())
            {
                Common.GarbageCollection();
                return;
            }

            if (oCOL.UseFullLogging) Log.LogToFile("Application_ProjectTaskNew");
            if (!this.IsCOL4Sync)
            {
                this.IsNewTask = true;
                this._NewTasks.Add(ID);
            }

            Common.GarbageCollection();
        }

        /// <summary>
        /// Handles the ProjectBeforeClose event to determine if the project file should prevent close operation.
        /// </summary>
        /// <param name="pj">Project reference.</param>
        /// <param name="Cancel">Cancel this event.</param>
        private void Application_ProjectBeforeClose(Project pj, ref bool Cancel)
        {
            if (pj == null)
            {
                Common.GarbageCollection();
                return;
            }

            // This will determine if the user deleted something and then
            // tries to close the project.  A synchronization will be
            // offered before the deleted items are lost.
            if ((this._DeletedItems.Count > 0) && Common.CheckGuid(pj.ProjectSummaryTask.Text11))
            {
                if (oCOL.UseFullLogging) Log.LogToFile("Application_ProjectBeforeClose and Connected");
                System.Windows.Forms.DialogResult res = System.Windows.Forms.MessageBox.Show("There are items that have been deleted since the last synchronization to Connections Online.  If you exit now, these deleted items will not be removed from Connections Online.  Do you want to synchronize the project now?\n\nClick Yes to synchronize the project with Connections Online, click No to close without synchronizing these changes, or click Cancel to return to the file.", "Deleted Items", System.Windows.Forms.MessageBoxButtons.YesNoCancel);

                if (res == System.Windows.Forms.DialogResult.Cancel)
                {
                    Cancel = true;

                    Common.GarbageCollection();
                    return;
                }
                else if (res == System.Windows.Forms.DialogResult.Yes)
                {
                    if (!this.StartSync(pj, true))
                    {
                        Cancel = true;
                    }

                    Common.GarbageCollection();
                    return;
                }
            }

            Common.GarbageCollection();
        }

        /// <summary>
        /// Handles the ProjectBeforeAssignmentChange2 event to mark items for synchronization.
        /// </summary>
        /// <param name="asg">Assignment reference that was modified.</param>
        /// <param name="Field">Assignment field type that was modified.</param>
        /// <param name="NewVal">New object value that was modified.</param>
        /// <param name="Info">EventInfo reference for the event.</param>
        /// <remarks>This event marks the item for sync and the parents as dirty.  It does not mark a digest.</remarks>
        private void Application_ProjectBeforeAssignmentChange2(Assignment asg, PjAssignmentField Field, object NewVal, EventInfo Info)
        {
            if (this.IsDisconnect)
            {
                Common.GarbageCollection();
                return;
            }

            if (!this.IsLinkedToCOL())
            {
                Common.GarbageCollection();
                return;
            }

            // We need to make sure that the assignment event did not occur from new resource allocation
            // because a new resource assignment does not flag
            if (string.IsNullOrEmpty(asg.ResourceName))
            {
                Common.GarbageCollection();
                return;
            }

            if (oCOL.UseFullLogging) Log.LogToFile("Application_ProjectBeforeAssignmentChange2");
            if (Field.Equals(PjAssignmentField.pjAssignmentFlag20) || Field.Equals(PjAssignmentField.pjAssignmentTaskID) || this.IsCOL4Sync || (Field.Equals(PjAssignmentField.pjAssignmentNumber20) && oCOL.UseNo20 == false))
            {
                Common.GarbageCollection();
                return;
            }

            Task tsk = this.Application.ActiveProject.Tasks[asg.TaskUniqueID];

            if (Convert.ToBoolean(tsk.Flag20) != true && !Field.ToString().Equals("pjTaskFlag20"))
            {
                try
                {
                    tsk.Flag20 = true;
                }
                catch
                {
                }
                this.MarkParentsDirty(tsk);
            }

            Common.GarbageCollection();
        }

        /// <summary>
        /// Handles the ProjectBeforeResourceChange2 event to mark items for synchronization.
        /// </summary>
        /// <param name="res">Resource reference that was modified.</param>
        /// <param name="Field">Resource field type that was modified.</param>
        /// <param name="NewVal">New object value that was modified.</param>
        /// <param name="Info">EventInfo reference for the event.</param>
        /// <remarks>This event marks the item for sync and the parents as dirty.  It does not mark a digest.</remarks>
        private void Application_ProjectBeforeResourceChange2(Resource res, PjField Field, object NewVal, EventInfo Info)
        {
            if (this.IsDisconnect)
            {
                Common.GarbageCollection();
                return;
            }

            if (!this.IsLinkedToCOL())
            {
                Common.GarbageCollection();
                return;
            }

            if (Convert.ToBoolean(res.Flag20) == true || Field.ToString().Equals("pjResourceFlag20") || this.IsCOL4Sync)
            {
                Common.GarbageCollection();
                return;
            }

            if (oCOL.UseFullLogging) Log.LogToFile("Application_ProjectBeforeResourceChange2");
            res.Flag20 = true;

            if (!this.IsCOL4Sync && this.Application.ActiveProject != null)
            {
                this.ClearNewResources(this.Application.ActiveProject);
            }

            Common.GarbageCollection();
        }

        /// <summary>
        /// Handles the ProjectBeforeTaskChange2 event to mark items for synchronization.
        /// </summary>
        /// <param name="tsk">Task reference that was modified.</param>
        /// <param name="Field">Task field type that was modified.</param>
        /// <param name="NewVal">New object value that was modified.</param>
        /// <param name="Info">EventInfo reference for the event.</param>
        /// <remarks>This event marks the item for sync and the parents as dirty.  It does not mark a digest.</remarks>
        private void Application_ProjectBeforeTaskChange2(Task tsk, PjField Field, object NewVal, EventInfo Info)
        {
            if (this.IsDisconnect)
            {
                Common.GarbageCollection();
                return;
            }

            if (this.IsImport)
            {
                Common.GarbageCollection();
                return;
            }

            if (!this.IsLinkedToCOL())
            {
                Common.GarbageCollection();
                return;
            }
            
            if (Field.Equals(PjField.pjTaskFlag18) || Field.Equals(PjField.pjTaskFlag19) || Field.Equals(PjField.pjTaskBaselineWork) || Field.Equals(PjField.pjTaskNumber20))
            {
                Common.GarbageCollection();
                return;
            }
            if (Common.IsProjectSummaryTask(this.Application.ActiveProject, tsk))
            {
                if (Field.Equals(PjField.pjTaskText11) || Field.Equals(PjField.pjTaskText12) || Field.Equals(PjField.pjTaskText14) || Field.Equals(PjField.pjTaskText15))
                {
                    return;
                }
            }

            if (!this.IsNewTask && Field.Equals(PjField.pjTaskFlag20))
            {
                Common.GarbageCollection();
                return;
            }

            if (Convert.ToBoolean(tsk.Flag20) != true)
            {
                tsk.Flag20 = true;
            }

            if (oCOL.UseFullLogging) Log.LogToFile("Application_ProjectBeforeTaskChange2");
            if (!this.IsCOL4Sync && this.Application.ActiveProject != null)
            {
                this.ClearNewTasks(this.Application.ActiveProject);
            }

            // Only digest these changes
            if (Field.Equals(PjField.pjTaskStart) || Field.Equals(PjField.pjTaskFinish) || Field.Equals(PjField.pjTaskWork) || Field.Equals(PjField.pjTaskStartText) || Field.Equals(PjField.pjTaskFinishText))
            {
                this._BaselineUpToDate = false;
            }

            // Only mark dirty and digest these changes
            if (Field.Equals(PjField.pjTaskActualFinish) || Field.Equals(PjField.pjTaskActualStart) || Field.Equals(PjField.pjTaskActualWork) || Field.Equals(PjField.pjTaskResourceNames) || Field.Equals(PjField.pjTaskBaselineStart) || Field.Equals(PjField.pjTaskBaselineFinish)
                || Field.Equals(PjField.pjTaskBaselineStartText) || Field.Equals(PjField.pjTaskBaselineFinishText) || Field.Equals(PjField.pjTaskBaselineStartText) || Field.Equals(PjField.pjTaskBaselineFinishText) || Field.Equals(PjField.pjTaskDuration) || Field.Equals(PjField.pjTaskDurationText) || Field.Equals(PjField.pjTaskStart) || Field.Equals(PjField.pjTaskFinish) || Field.Equals(PjField.pjTaskWork) || Field.Equals(PjField.pjTaskStartText) || Field.Equals(PjField.pjTaskFinishText) || this.IsNewTask)
            {
                this.MarkParentsDirty(tsk);

                // This means we have calculated the new task and we can mark it nolonger new
                this.IsNewTask = false;
            }

            // Handle 0 being true
            int i;
            if (Field.Equals(PjField.pjTaskPercentComplete) && int.TryParse(NewVal.ToString(), out i))
            {
                if ((Convert.ToBoolean(tsk.PercentComplete != 100)) && (i.Equals(100)))
                {
                    this.MarkParentsDirty(tsk);

                    // This means we have calculated the new task and we can mark it nolonger new
                    this.IsNewTask = false;
                }

                if ((Convert.ToBoolean(tsk.PercentComplete == 100)) && (!i.Equals(100)))
                {
                    this.MarkParentsDirty(tsk);
                    
                    // This means we have calculated the new task and we can mark it nolonger new
                    this.IsNewTask = false;
                }
            }

            if (Field.Equals(PjField.pjTaskMilestone))
            {
                try
                {
                    tsk.Flag18 = (bool)NewVal;
                }
                catch
                {
                    Log.LogToFile("Milestone Changed.  Could not set Flag18.");
                }
            }

            if (Field.Equals(PjField.pjTaskDurationText))
            {
                try
                {
                    //0 days;
                    //26 hrs;
                    int v;
                    if (int.TryParse(NewVal.ToString().Split(' ')[0], out v))
                    {
                        if (v.Equals(0))
                        {
                            tsk.Flag18 = true;
                        }
                        else
                        {
                            tsk.Flag18 = false;
                        }
                    }
                }
                catch
                {
                }
            }

            Common.GarbageCollection();
        }

        /// <summary>
        /// Marks the items that belong to this item with the NEW flag to denote that these items need to be reevaluated on the next synchronization.
        /// </summary>
        /// <param name="tsk">Task reference that was modified.</param>
        private void MarkParentsDirty(Task tsk)
        {
            if (oCOL.UseFullLogging) Log.LogToFile("MarkParentsDirty");
            // Mark the project summary task dirty to force resource recalc
            if (tsk.OutlineLevel == 0)
            {
                try
                {
                    Task ps = this.Application.ActiveProject.ProjectSummaryTask;

                    if (Convert.ToBoolean(ps.Flag20) != true)
                    {
                        ps.Flag20 = true;
                    }
                }
                catch
                {
                }

                return;
            }

            try
            {
                // Mark the parent tasks dirty back to the root task
                Task tmptsk = tsk.OutlineParent;

                while (tmptsk.OutlineLevel >= 1)
                {
                    tmptsk.Flag20 = true;

                    if (tmptsk.OutlineParent == null)
                    {
                        break;
                    }

                    tmptsk = tmptsk.OutlineParent;

                    if (tmptsk.Summary != true)
                    {
                        break;
                    }
                }

                // Mark the predecessors dirty
                foreach (Task t in tsk.PredecessorTasks)
                {
                    if (t != null)
                    {
                        if (Convert.ToBoolean(t.Flag20) != true)
                        {
                            t.Flag20 = true;
                        }
                    }
                }

                // Mark the successors dirty
                foreach (Task t in tsk.SuccessorTasks)
                {
                    if (t != null)
                    {
                        if (Convert.ToBoolean(t.Flag20) != true)
                        {
                            t.Flag20 = true;
                        }
                    }
                }
            }
            catch
            {
            }

            Common.GarbageCollection();
        }

        /// <summary>
        /// Handles the ProjectBeforeAssignmentDelete2 event to log deleted Assignment IDs.
        /// </summary>
        /// <param name="asg">Assignment reference.</param>
        /// <param name="Info">EventInfo reference for the event.</param>
        /// <remarks>This event will mark the project as changed because while the assignment is no longer available, the resource assignment counts will be updated upon sync.</remarks>
        private void Application_ProjectBeforeAssignmentDelete2(Assignment asg, EventInfo Info)
        {
            if (this.Application.ActiveProject == null)
            {
                Common.GarbageCollection();
                return;
            }

            if (this.IsCOL4Sync)
            {
                Common.GarbageCollection();
                return;
            }

            if (!this.IsLinkedToCOL())
            {
                Common.GarbageCollection();
                return;
            }

            if (asg.TaskUniqueID < 0)
            {
                Common.GarbageCollection();
                return;
            }

            if (asg.ResourceUniqueID < 0)
            {
                Common.GarbageCollection();
                return;
            }

            if (oCOL.UseFullLogging) Log.LogToFile("Application_ProjectBeforeAssignmentDelete2");
            Project thisProj = this.Application.ActiveProject;
            Tasks thisTasks = thisProj.Tasks;
            Resources thisRes = thisProj.Resources;

            Task tsk = thisTasks[asg.TaskUniqueID];
            Resource res = thisRes[asg.ResourceUniqueID];

            if (tsk.Text20 == string.Empty)
            {
                Common.GarbageCollection();
                return;
            }

            if (!Common.CheckGuid(tsk.Text20))
            {
                Common.GarbageCollection();
                return;
            }

            if (res.Text20 == string.Empty)
            {
                Common.GarbageCollection();
                return;
            }

            if (!Common.CheckGuid(res.Text20))
            {
                Common.GarbageCollection();
                return;
            }

            Task SumTask = thisProj.ProjectSummaryTask;

            if (Convert.ToBoolean(tsk.Flag20) == false)
            {
                tsk.Flag20 = true;
                this.MarkParentsDirty(tsk);
            }

            if (!this.AlreadyDeleted(SumTask.Guid.ToLower(), tsk.Text20.ToLower(), res.Text20.ToLower(), DeletedItem.DeletedItemTypeEnum.ditAssignment))
            {
                // Create the DeletedItem and add it to the collection of DeletedItems
                DeletedItem model = new DeletedItem(SumTask.Guid.ToLower(), tsk.Text20.ToLower(), res.Text20.ToLower(), asg.UniqueID, DeletedItem.DeletedItemTypeEnum.ditAssignment);
                this._DeletedItems.Add(model);
            }

            RemoveNewAssignment(asg.UniqueID);

            Common.GarbageCollection();
        }

        /// <summary>
        /// Determines if the deleted item is allready in the collection.
        /// </summary>
        /// <param name="ProjectID">The associated Project UID.</param>
        /// <param name="id1">Field 1.</param>
        /// <param name="id2">Field 2.</param>
        /// <param name="type">Type of item deleted.</param>
        /// <returns>True when item allready exists, otherwise false.</returns>
        /// <remarks>This function only returns true or false.</remarks>
        public bool AlreadyDeleted(string ProjectID, string id1, string id2, DeletedItem.DeletedItemTypeEnum type)
        {
            foreach (DeletedItem di in this._DeletedItems)
            {
                if (type.Equals(DeletedItem.DeletedItemTypeEnum.ditAssignment) || type.Equals(DeletedItem.DeletedItemTypeEnum.ditUNKNOWN))
                {
                    if (di.ProjectID.ToLower().Equals(ProjectID.ToLower()))
                    {
                        if (di.Type.Equals(type) && di.ID1.ToLower() == id1.ToLower() && di.ID2.ToLower() == id2.ToLower())
                        {
                            Common.GarbageCollection();
                            return true;
                        }
                    }
                }

                if (!type.Equals(DeletedItem.DeletedItemTypeEnum.ditAssignment))
                {
                    if (di.ProjectID.ToLower().Equals(ProjectID.ToLower()))
                    {
                        if (di.Type.Equals(type) && di.ID1.ToLower() == id1.ToLower())
                        {
                            Common.GarbageCollection();
                            return true;
                        }
                    }
                }
            }

            Common.GarbageCollection();
            return false;
        }

        /// <summary>
        /// Handles the ProjectBeforeResourceDelete2 event to log deleted Resource IDs.
        /// </summary>
        /// <param name="res">Resource reference.</param>
        /// <param name="Info">EventInfo reference for the event.</param>
        /// <remarks>This event not only tracks deleted items in the collection, it also performs a resource recount on each sync.</remarks>
        private void Application_ProjectBeforeResourceDelete2(Resource res, EventInfo Info)
        {
            if (this.Application.ActiveProject == null)
            {
                Common.GarbageCollection();
                return;
            }

            if (string.IsNullOrEmpty(res.Text20))
            {
                Common.GarbageCollection();
                return;
            }

            if (!Common.CheckGuid(res.Text20))
            {
                Common.GarbageCollection();
                return;
            }
            
            if (this.IsCOL4Sync)
            {
                Common.GarbageCollection();
                return;
            }

            if (!this.IsLinkedToCOL())
            {
                Common.GarbageCollection();
                return;
            }

            if (oCOL.UseFullLogging) Log.LogToFile("Application_ProjectBeforeResourceDelete2");

            Task SumTask = this.Application.ActiveProject.ProjectSummaryTask;

            // Create the DeletedItem and add it to the collection of DeletedItems
            if (!this.AlreadyDeleted(SumTask.Guid.ToLower(), res.Text20.ToLower(), string.Empty, DeletedItem.DeletedItemTypeEnum.ditResource))
            {
                DeletedItem model = new DeletedItem(SumTask.Guid.ToLower(), res.Text20.ToLower(), string.Empty, res.UniqueID, DeletedItem.DeletedItemTypeEnum.ditResource);
                this._DeletedItems.Add(model);
            }

            // By setting the Flag20 to 0, the sync process will conclude that the resource was deleted and remove all associated allocations
            if (Convert.ToBoolean(res.Flag20) == true)
            {
                res.Flag20 = 0;
            }

            if (!this.IsCOL4Sync && this.Application.ActiveProject != null)
            {
                this.ClearNewResources(this.Application.ActiveProject);
            }

            Common.GarbageCollection();
        }

        /// <summary>
        /// Handles the ProjectBeforeTaskDelete event to log deleted Task IDs.
        /// </summary>
        /// <param name="tsk">Task reference.</param>
        /// <param name="Info">EventInfo reference for the event.</param>
        /// <remarks>This event not only tracks deleted tasks in the collection, it also performs a recount of the tasks on each sync.</remarks>
        private void Application_ProjectBeforeTaskDelete2(Task tsk, EventInfo Info)
        {
            if (this.Application.ActiveProject == null)
            {
                Common.GarbageCollection();
                return;
            }

            if (string.IsNullOrEmpty(tsk.Text20))
            {
                Common.GarbageCollection();
                return;
            }

            if (!Common.CheckGuid(tsk.Text20))
            {
                Common.GarbageCollection();
                return;
            }
            
            if (!this.IsLinkedToCOL())
            {
                Common.GarbageCollection();
                return;
            }

            if (this.IsCOL4Sync)
            {
                Common.GarbageCollection();
                return;
            }

            if (oCOL.UseFullLogging) Log.LogToFile("Application_ProjectBeforeTaskDelete2");
            Task SumTask = this.Application.ActiveProject.ProjectSummaryTask;

            // Create the DeletedItem and add it to the collection of DeletedItems
            if (!this.AlreadyDeleted(SumTask.Guid.ToLower(), tsk.Text20.ToLower(), string.Empty, DeletedItem.DeletedItemTypeEnum.ditTask))
            {
                DeletedItem model = new DeletedItem(SumTask.Guid.ToLower(), tsk.Text20.ToLower(),string.Empty, tsk.UniqueID, DeletedItem.DeletedItemTypeEnum.ditTask);
                this._DeletedItems.Add(model);
            }

            if (!this.IsCOL4Sync && this.Application.ActiveProject != null)
            {
                this.ClearNewTasks(this.Application.ActiveProject);
            }

            // By setting the Flag20 to 0, the sync process will conclude that the task was deleted and remove all associated subtasks
            if (Convert.ToBoolean(tsk.Flag20) == true)
            {
                tsk.Flag20 = 0;
            }

            Common.GarbageCollection();
        }
    }
}
