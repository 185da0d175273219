/*
 * Declares Microsoft Project COM interfaces with their event delegates and enums. Application
 * joins the call interface _MSProject and the event interface _EProjectApp2_Event, so one
 * reference both drives Project and takes its events. ActiveProject and Projects lead to Project,
 * whose Resources lead on to each Resource's Assignments. Each interface carries its Guid under
 * ComImport, so a COM object from Project can be cast to it. The Before handlers get a Cancel flag
 * or an EventInfo that lets them veto the step.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.MSProject
{
    /// <summary>
    /// An [Optional] object parameter that a C# caller leaves out is sent as Type.Missing, which
    /// COM treats as not given.
    /// </summary>
    [Guid("00020B00-0000-0000-C000-000000000046")]
    [ComImport]
    public interface _MSProject
    {
        Project ActiveProject { get; }
        Projects Projects { get; }
        Microsoft.Office.Core.CommandBars CommandBars { get; }
        /// <summary>
        /// Turning it off stops Project redrawing until it is set back to true, so code that clears
        /// it should restore it in a finally block.
        /// </summary>
        bool ScreenUpdating { get; set; }
        bool BaselineSave([Optional] object All, [Optional] object Copy, [Optional] object Into, [Optional] object RollupToSummaryTasks, [Optional] object RollupFromSubtasks, [Optional] object SetDefaults);
        bool ViewApplyEx([Optional] object Name, [Optional] object SinglePane, [Optional] object Toggle);
        bool SelectTaskCell([Optional] object Row, [Optional] object Column, [Optional] object RowRelative);
        /// <summary>
        /// Unlike SelectTaskCell, Row and Column carry no [Optional], so every call must give both.
        /// </summary>
        bool SelectTaskField(object Row, object Column, [Optional] object RowRelative, [Optional] object Height, [Optional] object Width, [Optional] object Extend, [Optional] object Add);
        bool TableApply([Optional] object Name);
        /// <summary>
        /// Only Name and TaskTable are required. A call can give just the arguments for one edit,
        /// such as FieldName with Title, and the rest stay as Project has them.
        /// </summary>
        bool TableEditEx(object Name, object TaskTable, [Optional] object Create, [Optional] object OverwriteExisting, [Optional] object NewName, [Optional] object FieldName, [Optional] object NewFieldName, [Optional] object Title, [Optional] object Width, [Optional] object Align, [Optional] object ShowInMenu, [Optional] object LockFirstColumn, [Optional] object DateFormat, [Optional] object RowHeight, [Optional] object ColumnPosition, [Optional] object AlignTitle);
        bool SetTaskField(object Field, object Value, [Optional] object AllSelectedTasks, [Optional] object Create, [Optional] object TaskID, [Optional] object ProjectName);
        bool FileSave();
    }

    [Guid("00020B01-0000-0000-C000-000000000046")]
    [ComImport]
    public interface _EProjectApp2_Event
    {
        event _EProjectApp2_ProjectBeforeSaveEventHandler ProjectBeforeSave;
        event _EProjectApp2_ProjectBeforeCloseEventHandler ProjectBeforeClose;
        event _EProjectApp2_ProjectTaskNewEventHandler ProjectTaskNew;
        event _EProjectApp2_ProjectResourceNewEventHandler ProjectResourceNew;
        event _EProjectApp2_ProjectAssignmentNewEventHandler ProjectAssignmentNew;
        event _EProjectApp2_ProjectBeforeTaskChange2EventHandler ProjectBeforeTaskChange2;
        event _EProjectApp2_ProjectBeforeResourceChange2EventHandler ProjectBeforeResourceChange2;
        event _EProjectApp2_ProjectBeforeAssignmentChange2EventHandler ProjectBeforeAssignmentChange2;
        event _EProjectApp2_ProjectBeforeTaskDelete2EventHandler ProjectBeforeTaskDelete2;
        event _EProjectApp2_ProjectBeforeResourceDelete2EventHandler ProjectBeforeResourceDelete2;
        event _EProjectApp2_ProjectBeforeAssignmentDelete2EventHandler ProjectBeforeAssignmentDelete2;
        event _EProjectApp2_WindowSelectionChangeEventHandler WindowSelectionChange;
        event _EProjectApp2_WindowViewChangeEventHandler WindowViewChange;
    }

    [Guid("00020B03-0000-0000-C000-000000000046")]
    [ComImport]
    public interface Application : _MSProject, _EProjectApp2_Event
    {
    }

    [Guid("00020B04-0000-0000-C000-000000000046")]
    [ComImport]
    public interface Projects : IEnumerable
    {
        int Count { get; }
        Project Add([Optional] object DisplayProjectInfo, [Optional] object Template, [Optional] object FileNewDialog);
    }

    [Guid("00020B05-0000-0000-C000-000000000046")]
    [ComImport]
    public interface Project
    {
        string Name { get; set; }
        string Title { get; set; }
        string FullName { get; }
        string CurrentView { get; }
        /// <summary>
        /// Only shows or hides the summary row; ProjectSummaryTask can be read whether or not it is
        /// shown.
        /// </summary>
        bool DisplayProjectSummaryTask { get; set; }
        Task ProjectSummaryTask { get; }
        Tasks Tasks { get; }
        Resources Resources { get; }
        /// <summary>
        /// Makes this the active project, so application-level calls such as SelectTaskCell or
        /// TableApply act on it.
        /// </summary>
        void Activate();
    }

    [Guid("000C0C41-0000-0000-C000-000000000046")]
    [ComImport]
    public interface Resources : IEnumerable
    {
        int Count { get; }
        /// <summary>
        /// IndexerName gives the indexer the metadata name UniqueID instead of Item; C# code still
        /// writes Resources[i].
        /// </summary>
        [IndexerName("UniqueID")]
        Resource this[int Index] { get; }
        Resource Add([Optional] object Name, [Optional] object Before);
    }

    [Guid("000C0C42-0000-0000-C000-000000000046")]
    [ComImport]
    public interface Resource
    {
        int ID { get; }
        /// <summary>
        /// ID follows the row order and changes when resources are moved or deleted. UniqueID does
        /// not, so it is the one to keep between calls.
        /// </summary>
        int UniqueID { get; }
        string Name { get; set; }
        string EMailAddress { get; set; }
        /// <summary>
        /// Declared dynamic, so reads and writes bind at run time and a wrong value type fails only
        /// then.
        /// </summary>
        dynamic Flag20 { get; set; }
        string Text20 { get; set; }
        string Text21 { get; set; }
        Assignments Assignments { get; }
        void Delete();
    }

    [Guid("000C0C43-0000-0000-C000-000000000046")]
    [ComImport]
    public interface Assignments : IEnumerable
    {
        int Count { get; }
        Assignment Add([Optional] object TaskID, [Optional] object ResourceID, [Optional] object Units);
    }

    [Guid("000C0C44-0000-0000-C000-000000000046")]
    [ComImport]
    public interface Assignment
    {
        int Index { get; }
        int UniqueID { get; }
        int TaskUniqueID { get; }
        int ResourceUniqueID { get; }
        string ResourceName { get; }
        /// <summary>
        /// The work fields are object because COM returns a variant. Project keeps work in minutes,
        /// so an 8-hour assignment reads as 480.
        /// </summary>
        object Work { get; set; }
        object BaselineWork { get; set; }
        object ActualWork { get; set; }
        /// <summary>
        /// The date fields are variants too. An unset date comes back as the text NA rather than a
        /// date, so check the type before casting.
        /// </summary>
        object BaselineStart { get; set; }
        object BaselineFinish { get; set; }
        object ActualStart { get; set; }
        object ActualFinish { get; set; }
        double Number20 { get; set; }
        string Text20 { get; set; }
        string Text21 { get; set; }
        void Delete();
    }

    [Guid("00020B07-0000-0000-C000-000000000046")]
    [ComImport]
    public interface Selection
    {
        Tasks Tasks { get; }
    }

    [Guid("00020B08-0000-0000-C000-000000000046")]
    [ComImport]
    public interface EventInfo
    {
        /// <summary>
        /// Setting Cancel to true inside a Before...2 handler makes Project drop the pending change
        /// or deletion.
        /// </summary>
        bool Cancel { get; set; }
    }

    /// <summary>
    /// SaveAsUi is true when Project is about to show the Save As dialog; setting Cancel to true
    /// stops the save.
    /// </summary>
    public delegate void _EProjectApp2_ProjectBeforeSaveEventHandler(Project pj, bool SaveAsUi, ref bool Cancel);
    /// <summary>
    /// Setting Cancel to true keeps the project open.
    /// </summary>
    public delegate void _EProjectApp2_ProjectBeforeCloseEventHandler(Project pj, ref bool Cancel);
    public delegate void _EProjectApp2_ProjectTaskNewEventHandler(Project pj, int ID);
    public delegate void _EProjectApp2_ProjectResourceNewEventHandler(Project pj, int ID);
    /// <summary>
    /// Raised before the value is stored, so tsk still holds the old value and NewVal the new one;
    /// Field names the field being changed.
    /// </summary>
    public delegate void _EProjectApp2_ProjectBeforeTaskChange2EventHandler(Task tsk, PjField Field, object NewVal, EventInfo Info);
    public delegate void _EProjectApp2_ProjectBeforeResourceChange2EventHandler(Resource res, PjField Field, object NewVal, EventInfo Info);
    /// <summary>
    /// Field uses PjAssignmentField rather than PjField.
    /// </summary>
    public delegate void _EProjectApp2_ProjectBeforeAssignmentChange2EventHandler(Assignment asg, PjAssignmentField Field, object NewVal, EventInfo Info);
    public delegate void _EProjectApp2_ProjectBeforeTaskDelete2EventHandler(Task tsk, EventInfo Info);
    public delegate void _EProjectApp2_ProjectBeforeResourceDelete2EventHandler(Resource res, EventInfo Info);
    public delegate void _EProjectApp2_ProjectBeforeAssignmentDelete2EventHandler(Assignment asg, EventInfo Info);
    public delegate void _EProjectApp2_WindowSelectionChangeEventHandler(Window Window, Selection sel, object selType);
    /// <summary>
    /// prevView and newView are the views before and after the switch, and success tells whether it
    /// took place.
    /// </summary>
    public delegate void _EProjectApp2_WindowViewChangeEventHandler(Window Window, View prevView, View newView, bool success);

    public enum PjItemType
    {
        pjTaskItem = 0,
        pjResourceItem = 1
    }

    public enum PjMouseDownSelect
    {
        pjSelectTask = 0,
        pjSelectResource = 1
    }

    /// <summary>
    /// Each value is the number Project uses for the field and goes to COM unchanged, so an entry
    /// must not be renumbered. A field missing here can still be passed by casting its int.
    /// </summary>
    public enum PjField
    {
        pjTaskWork = 188743680,
        pjTaskBaselineWork = 188743681,
        pjTaskActualWork = 188743682,
        pjTaskName = 188743694,
        pjTaskMilestone = 188743704,
        pjTaskDuration = 188743709,
        pjTaskPercentComplete = 188743712,
        pjTaskStart = 188743715,
        pjTaskFinish = 188743716,
        pjTaskActualStart = 188743721,
        pjTaskActualFinish = 188743722,
        pjTaskBaselineStart = 188743723,
        pjTaskBaselineFinish = 188743724,
        pjTaskResourceNames = 188743732,
        pjTaskFlag18 = 188743979,
        pjTaskFlag19 = 188743980,
        pjTaskFlag20 = 188743981,
        pjTaskNumber20 = 188743996,
        pjTaskText11 = 188743997,
        pjTaskText12 = 188743998,
        pjTaskText13 = 188743999,
        pjTaskText14 = 188744000,
        pjTaskText15 = 188744001,
        pjTaskText20 = 188744006,
        pjTaskText21 = 188744007,
        pjTaskText30 = 188744016,
        pjTaskActive = 188744959,
        pjTaskStartText = 188744960,
        pjTaskFinishText = 188744961,
        pjTaskDurationText = 188744962,
        pjTaskBaselineStartText = 188744979,
        pjTaskBaselineFinishText = 188744980,
        pjResourceName = 205520905,
        pjResourceEMailAddress = 205520907,
        pjResourceFlag20 = 205521000,
        pjResourceText20 = 205521001,
        pjResourceText21 = 205521002
    }

    /// <summary>
    /// These are the field ids for ProjectBeforeAssignmentChange2; like PjField, the values go to
    /// COM unchanged.
    /// </summary>
    public enum PjAssignmentField
    {
        pjAssignmentWork = 255852545,
        pjAssignmentBaselineWork = 255852546,
        pjAssignmentActualWork = 255852547,
        pjAssignmentBaselineStart = 255852548,
        pjAssignmentBaselineFinish = 255852549,
        pjAssignmentActualStart = 255852550,
        pjAssignmentActualFinish = 255852551,
        pjAssignmentTaskID = 255852552,
        pjAssignmentFlag20 = 255852553,
        pjAssignmentNumber20 = 255852554,
        pjAssignmentText20 = 255852555,
        pjAssignmentText21 = 255852556
    }
}
