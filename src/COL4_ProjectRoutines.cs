/*
 * Applies an incoming packet to an open Microsoft Project plan, and finds tasks and resources by
 * the identifier stored in their Text20 field. ProcessCOL4 either updates project information or
 * clears the summary task's Flag20. It then passes non-empty resource and task strings to their
 * processing routines and returns the result of the task step. FindBeforeTask turns a parent
 * identifier and a rank into an existing task by building WBS codes, using AddOneToWBS and
 * FindByWBS to move up the outline when the parent has too few children. ClearFlags resets Flag20
 * on tasks and named resources, and GetResourcesPacket joins the Text20 values of named resources
 * with semicolons.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.MSProject;

namespace CalreNex
{
    public partial class COL4
    {
        /// <summary>
        /// Resources are processed before tasks; the method returns true unless a non-empty Tasks
        /// string is given, in which case the task routine's result is returned.
        /// </summary>
        private bool ProcessCOL4(Project thisProject, Guid? pID, string Name, int Status, Guid? OrgID, string OrgName, DateTime? ActualStart, DateTime? ActualFinish, DateTime? Start, DateTime? Finish, string Tasks, string Resources, bool UPI, string Error, Application app)
        {
            if (UPI)
            {
                ProcessCOL4_UpdateProjectInformation(thisProject, Name, Start, Finish, pID, Status, OrgID);
            }
            else
            {
                Task t = thisProject.ProjectSummaryTask;
                if (t != null)
                {
                    if (t.Flag20 == true)
                        t.Flag20 = false;
                }
            }

            if (!string.IsNullOrEmpty(Resources))
            {
                ProcessCOL4_ProcessResources(thisProject, Resources);
            }

            if (!string.IsNullOrEmpty(Tasks))
            {
                return ProcessCOL4_ProcessTasks(thisProject, Tasks);
            }
            return true;
        }

        private Task FindBeforeTask(Project thisProject, string tParent, string tRank, out int iIndent)
        {
            Task t = null;
            iIndent = 1;
            string wbs;
            int r = 0;

            //Find the Before task - which is where want to start creating the new task
            try
            {
                // A non-numeric rank throws here, and the empty catch below turns that into a null
                // result with iIndent still 1.
                r = Convert.ToInt32(tRank);
                Task pt = FindTaskByGUID(thisProject, tParent);
                if (tParent != string.Empty && pt != null)
                {
                    // When the parent has at least r children, the r-th child is the target one
                    // level deeper, e.g. parent WBS 2.3 with rank 2 looks up 2.3.2.
                    if (pt.OutlineChildren.Count >= r) //we move to a lower level in the tree
                    {
                        wbs = pt.WBS + "." + r.ToString();
                        iIndent = pt.OutlineLevel + 1;
                        t = FindByWBS(thisProject, wbs);
                    }
                    else
                    {
                        //we go to the next level
                        iIndent = pt.OutlineLevel + 1;
                        // Otherwise the parent's next sibling is tried (2.3 becomes 2.4), then the
                        // grandparent's next sibling (3), and so on; the loop ends once it has
                        // tried a top-level task, because that task's outline parent is at level
                        // 0.
                        while (t == null && pt.OutlineLevel >= 1)
                        {
                            wbs = AddOneToWBS(pt.WBS);
                            t = FindByWBS(thisProject, wbs);
                            if (t != null)
                                break;
                            pt = pt.OutlineParent;
                        }
                    }
                }
                else
                {
                    // With no parent identifier, or one that matches no task, the rank itself is
                    // used as a top-level WBS.
                    wbs = tRank;
                    iIndent = 1;
                    t = FindByWBS(thisProject, wbs);
                }
            }
            catch
            { }
            return t;
        }

        private string AddOneToWBS(string wbs)
        {
            string lastNumber;
            string prefix;

            // A WBS with no dot is a plain top-level number, so "4" becomes "5".
            if (!wbs.Contains('.'))
            {
                return (Convert.ToInt32(wbs) + 1).ToString();
            }

            //ok need to replace the last number on higher level in the WBS
            lastNumber = wbs.Substring(wbs.LastIndexOf('.') + 1);
            // The prefix keeps the trailing dot, so "2.3.7" gives "2.3." followed by "8".
            prefix = wbs.Substring(0, wbs.LastIndexOf('.') + 1);
            return prefix + (Convert.ToInt32(lastNumber) + 1).ToString();
        }

        private Task FindByWBS(Project thisProject, string wbs)
        {
            // Linear scan over all tasks; the first exact WBS match is returned, otherwise null.
            foreach (Task t in thisProject.Tasks)
            {
                if (t == null)
                    continue;
                if (t.WBS == wbs)
                {
                    return t;
                }
            }
            return null;
        }


        private Assignment FindAssignment(Project thisProject, Task t, string rID)
        {
            foreach (Assignment a in t.Assignments)
            {
                if (a == null)
                    continue;
                // The resource is looked up by the assignment's unique ID, and identifiers are
                // compared case-insensitively through ToLower.
                Resource r = thisProject.Resources[a.ResourceUniqueID];
                if (r.Text20.ToLower() == rID.ToLower())
                    return a;
            }
            return null;
        }

        public Resource FindResource(Project thisProject, string rID)
        {
            foreach (Resource r in thisProject.Resources)
            {
                if (r == null)
                    continue;
                if (r.Text20.ToLower() == rID.ToLower())
                {
                    return r;
                }
            }
            return null;
        }

        private Task FindTaskByGUID(Project thisProject, string g)
        {
            foreach (Task t in thisProject.Tasks)
            {
                if (t == null)
                    continue;
                if (t.Text20.ToLower() == g.ToLower())
                    return t;
            }
            // Any error raised while logging is swallowed, so a lookup miss returns null instead
            // of throwing.
            if (_UseFullLogging)
            {
                try
                {
                    Log.LogToFile("FindTaskByGUID: Task Not Found in MS Project " + g);
                }
                catch { }
            }
            return null;
        }

        public void ClearFlags(Project thisProject)
        {
            foreach (Task t in thisProject.Tasks)
            {
                if (t == null)
                    continue;
                if(t.Flag20 == true)
                {
                    t.Flag20 = false;
                }

            }

            foreach (Resource r in thisProject.Resources)
            {
                if (r == null)
                    continue;
                // Resources with an empty name are skipped, the same filter GetResourcesPacket
                // uses.
                if (string.IsNullOrEmpty(r.Name))
                    continue;
                
                r.Flag20 = false;

            }
        }

        private string GetResourcesPacket(Project thisProject, out int count)
        {
            string retVal = string.Empty;
            count = 0;
            foreach (Resource r in thisProject.Resources)
            {
                if (r == null)
                    continue;
                if (string.IsNullOrEmpty(r.Name))
                    continue;
                // A separator is added only between entries, so three resources give "a;b;c" with
                // count 3; with none, the result is empty and count is 0.
                if (retVal != string.Empty)
                {
                    retVal += ";";
                }
                retVal += r.Text20;
                count++;
            }
            return retVal;
        }
    }
}
