/*
 * Switches the active project's view and makes sure the Entry table holds the columns that
 * synchronization uses. SetView applies a named view only when one is given. When addcols is set,
 * it probes each of seven fields in row 1 and adds the missing ones to "&Entry". It then reapplies
 * that table and parks the selection on Start.
 */
namespace CalreNex
{
    using System;
    using System.Windows.Forms;
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.MSProject;
    using Microsoft.VisualStudio.Tools.Applications.Runtime;
    using Microsoft.Office.Tools;

    /// <summary>
    /// This partial class sets the View on the ActiveProject.
    /// </summary>
    public partial class ThisAddIn
    {
        /// <summary>
        /// Sets the View on the ActiveProject.
        /// </summary>
        /// <param name="view">Name of the default item of the view (Gantt, Resource, Assignments).</param>
        /// <param name="addcols">Add missing columns.</param>
        /// <remarks>Attempts to add missing Columns if the parameter addcols is set to true.</remarks>
        private void SetView(string view = "", bool addcols = true)
        {
            Microsoft.Office.Interop.MSProject.Application app = this.Application;
            Project activeProject = app.ActiveProject;
            if (!string.IsNullOrEmpty(view))
            {
                // An empty view name skips the switch and keeps the current view; viewbutton_Click
                // and CopyBaseline pass "&Gantt Chart" only when the current view name contains
                // neither "gantt" nor "task".
                app.ViewApplyEx(view, missing, missing, missing, Microsoft.Office.Interop.MSProject.PjViewType.pjViewUndefined);
            }
            if (addcols)
            {
                // Redraw stays off while cells are probed and columns added. It is turned back on
                // at the end of the method, which also runs when addcols is false.
                app.ScreenUpdating = false;

                // The project summary task row is shown before the probes, each of which selects a
                // cell in row 1.
                activeProject.DisplayProjectSummaryTask = true;

                // SelectTaskCell throws when the named field is not a column of the current table.
                // The catch treats any exception as a missing column and appends it with width 20.
                // The same pattern repeats for each field below.
                try
                {
                    app.SelectTaskCell(1, "Work", false);
                }
                catch
                {
                    app.TableEditEx("&Entry", true, false, true, "", Type.Missing, "Work", Type.Missing, 20, Type.Missing, true, true, 255, 1, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                }

                try
                {
                    app.SelectTaskCell(1, "Actual Start", false);
                }
                catch
                {
                    app.TableEditEx("&Entry", true, false, true, "", Type.Missing, "Actual Start", Type.Missing, 20, Type.Missing, true, true, 255, 1, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                }

                try
                {
                    app.SelectTaskCell(1, "Actual Finish", false);
                }
                catch
                {
                    app.TableEditEx("&Entry", true, false, false, "", Type.Missing, "Actual Finish", Type.Missing, 20, Type.Missing, true, true, 255, 1, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                }

                try
                {
                    app.SelectTaskCell(1, "Baseline Start", false);
                }
                catch
                {
                    app.TableEditEx("&Entry", true, false, false, "", Type.Missing, "Baseline Start", Type.Missing, 20, Type.Missing, true, true, 255, 1, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                }

                try
                {
                    app.SelectTaskCell(1, "Baseline Finish", false);
                }
                catch
                {
                    app.TableEditEx("&Entry", true, false, false, "", Type.Missing, "Baseline Finish", Type.Missing, 20, Type.Missing, true, true, 255, 1, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                }

                try
                {
                    app.SelectTaskCell(1, "Baseline Work", false);
                }
                catch
                {
                    app.TableEditEx("&Entry", true, false, false, "", Type.Missing, "Baseline Work", Type.Missing, 20, Type.Missing, true, true, 255, 1, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                }

                try
                {
                    app.SelectTaskCell(1, "Milestone", false);
                }
                catch
                {
                    app.TableEditEx("&Entry", true, false, false, "", Type.Missing, "Milestone", Type.Missing, 20, Type.Missing, true, true, 255, 1, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                }

                // The edited table is reapplied, and row 1's Start field is selected, so the
                // selection does not stay on the last probed column.
                app.TableApply("&Entry");
                app.SelectTaskField(1, "Start");
            }

            app.ScreenUpdating = true;
            Common.GarbageCollection();
        }
    }
}
