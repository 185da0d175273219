// Stand-in for Microsoft Project, which exists only on Windows: an in-memory object model of what
// the add-in calls (plans, outlined tasks, resources, assignments, views and tables), raising the
// Application events as Project does. Each object keeps its fields by name, as PlanFile stores them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using MSP = Microsoft.Office.Interop.MSProject;
using Office = Microsoft.Office.Core;

namespace ProjectHost
{
    public class HostEventInfo : MSP.EventInfo
    {
        public bool Cancel { get; set; }
    }

    /// <summary>Fields kept by name, with the value types that Project's fields have.</summary>
    public abstract class FieldHolder
    {
        public readonly Dictionary<string, object> F = new Dictionary<string, object>();
        internal abstract HostApplication App { get; }
        protected abstract bool BeforeChange(string name, object value);

        static readonly string[] Dates = { "Start", "Finish", "ActualStart", "ActualFinish", "BaselineStart", "BaselineFinish", "Created" };
        static readonly string[] Numbers = { "Work", "BaselineWork", "ActualWork", "Number20" };

        public static object Normalize(string name, object value)
        {
            if (value == null || value == Type.Missing) return null;
            if (Dates.Contains(name))
            {
                if (value is DateTime) return value;
                string s = value.ToString();
                return s == "" || s == "NA" ? null : (object)DateTime.Parse(s, CultureInfo.CurrentCulture);
            }
            if (Numbers.Contains(name)) return Convert.ToDouble(value, CultureInfo.CurrentCulture);
            if (name.StartsWith("Flag") || name == "Milestone" || name == "Active")
            {
                string s = value.ToString();
                return s == "Yes" || s == "True" || s == "1" || s == "-1";
            }
            if (name == "PercentComplete" || name == "OutlineLevel" || name.EndsWith("UniqueID")) return Convert.ToInt32(value);
            return value.ToString();
        }

        protected object Get(string name, object fallback)
        {
            object v;
            return F.TryGetValue(name, out v) && v != null ? v : fallback;
        }

        /// <summary>Sets a field, raising the Before...Change2 event first; a handler can cancel it. The same value again is no change.</summary>
        public void Set(string name, object value)
        {
            value = Normalize(name, value);
            object old;
            if (F.TryGetValue(name, out old) && Equals(old, value)) return;
            if (!BeforeChange(name, value)) return;
            F[name] = value;
            App.OnChanged();
        }

        protected string Text(string name) { return (string)Get(name, ""); }
        protected bool Flag(string name) { return (bool)Get(name, false); }
        protected double Number(string name) { return (double)Get(name, 0.0); }
        protected object Date(string name) { return Get(name, "NA"); }
    }

    public class HostApplication : MSP.Application, IServiceProvider
    {
        public readonly List<HostProject> OpenProjects = new List<HostProject>();
        public HostProject Active;
        public string DefaultFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        public readonly HostCommandBars Bars = new HostCommandBars();
        public readonly HostWindow Window = new HostWindow();
        public readonly Dictionary<string, List<string>> Tables = new Dictionary<string, List<string>>
        {
            { "Entry", new List<string> { "Name", "Duration", "Start", "Finish", "Predecessors", "Resource Names" } },
            { "Resource Sheet", new List<string> { "Name", "EMailAddress", "Text20", "Text21" } }
        };
        public string CurrentTable = "Entry";
        int eventDepth;

        /// <summary>Raised after any change, for the window to repaint.</summary>
        public event Action Changed;
        internal void OnChanged() { if (Changed != null) Changed(); }

        object IServiceProvider.GetService(Type serviceType)
        {
            return serviceType == typeof(MSP.Application) ? this : null;
        }

        /// <summary>Runs an event's handlers, but not again from inside a handler. False when a handler cancelled.</summary>
        internal bool Raise(Action<HostEventInfo> raise)
        {
            if (eventDepth > 0) return true;
            HostEventInfo info = new HostEventInfo();
            eventDepth++;
            try { raise(info); }
            catch (Exception e) { Console.Error.WriteLine("An add-in event handler failed: " + e); }
            finally { eventDepth--; }
            return !info.Cancel;
        }

        public HostProject Open(string path)
        {
            HostProject p = PlanFile.Load(this, path);
            OpenProjects.Add(p);
            Active = p;
            CurrentTable = TableOf(p.CurrentView);
            OnChanged();
            return p;
        }

        public HostProject NewProject()
        {
            HostProject p = new HostProject(this) { Name = "Project" + (OpenProjects.Count + 1) };
            OpenProjects.Add(p);
            Active = p;
            OnChanged();
            return p;
        }

        /// <summary>Closes a plan after ProjectBeforeClose; false when a handler cancelled.</summary>
        public bool CloseProject(HostProject p)
        {
            bool cancel = false;
            Raise(i => { if (ProjectBeforeClose != null) ProjectBeforeClose(p, ref cancel); });
            if (cancel) return false;
            OpenProjects.Remove(p);
            Active = OpenProjects.LastOrDefault();
            OnChanged();
            return true;
        }

        /// <summary>Makes a selection in the window, as a click on task or resource rows does.</summary>
        public void Select(IEnumerable<HostTask> tasks, MSP.PjMouseDownSelect type)
        {
            HostSelection sel = new HostSelection { Tasks = new HostTasks(Active, tasks.ToList()) };
            Raise(i => { if (WindowSelectionChange != null) WindowSelectionChange(Window, sel, (int)type); });
        }

        public MSP.Project ActiveProject { get { return Active; } }
        public MSP.Projects Projects { get { return new HostProjects(this); } }
        public Office.CommandBars CommandBars { get { return Bars; } }
        public bool ScreenUpdating { get; set; }

        public bool BaselineSave(object All, object Copy, object Into, object RollupToSummaryTasks, object RollupFromSubtasks, object SetDefaults)
        {
            foreach (HostTask t in new[] { Active.Summary }.Concat(Active.TaskList))
            {
                t.F["BaselineStart"] = t.Start;
                t.F["BaselineFinish"] = t.Finish;
                t.F["BaselineWork"] = t.Work;
                foreach (HostAssignment a in t.AssignmentList)
                {
                    a.F["BaselineWork"] = a.Work;
                    a.F["BaselineStart"] = t.Start;
                    a.F["BaselineFinish"] = t.Finish;
                }
            }
            OnChanged();
            return true;
        }

        /// <summary>The table a view shows: the Resource Sheet's for a resource view, else Entry.</summary>
        static string TableOf(string view)
        {
            return new HostView(view).Type == MSP.PjItemType.pjResourceItem ? "Resource Sheet" : "Entry";
        }

        public bool ViewApplyEx(object Name, object SinglePane, object Toggle)
        {
            HostView prev = new HostView(Active.CurrentView);
            Active.CurrentView = Name.ToString().Replace("&", "");
            HostView next = new HostView(Active.CurrentView);
            CurrentTable = TableOf(next.Name);
            Raise(i => { if (WindowViewChange != null) WindowViewChange(Window, prev, next, true); });
            OnChanged();
            return true;
        }

        public bool SelectTaskCell(object Row, object Column, object RowRelative)
        {
            if (!Tables[CurrentTable].Contains(Column.ToString()))
                throw new COMException("The argument value is not valid.");
            return true;
        }

        public bool SelectTaskField(object Row, object Column, object RowRelative, object Height, object Width, object Extend, object Add)
        {
            return SelectTaskCell(Row, Column, RowRelative);
        }

        public bool TableApply(object Name)
        {
            CurrentTable = Name.ToString().Replace("&", "");
            OnChanged();
            return true;
        }

        public bool TableEditEx(object Name, object TaskTable, object Create, object OverwriteExisting, object NewName, object FieldName, object NewFieldName, object Title, object Width, object Align, object ShowInMenu, object LockFirstColumn, object DateFormat, object RowHeight, object ColumnPosition, object AlignTitle)
        {
            List<string> columns = Tables[Name.ToString().Replace("&", "")];
            string field = NewFieldName as string;
            if (!string.IsNullOrEmpty(field) && !columns.Contains(field)) columns.Add(field);
            OnChanged();
            return true;
        }

        public bool SetTaskField(object Field, object Value, object AllSelectedTasks, object Create, object TaskID, object ProjectName)
        {
            HostTask t = Active.TaskList.First(x => x.ID == Convert.ToInt32(TaskID));
            t.Set(Field.ToString().Replace(" ", ""), Value);
            return true;
        }

        /// <summary>Saves the active plan after ProjectBeforeSave; a plan never saved goes to DefaultFolder.</summary>
        public bool FileSave()
        {
            HostProject p = Active;
            bool cancel = false;
            Raise(i => { if (ProjectBeforeSave != null) ProjectBeforeSave(p, false, ref cancel); });
            if (cancel) return false;
            if (p.Path == null)
                p.Path = System.IO.Path.Combine(DefaultFolder, string.Concat(p.Name.Split(System.IO.Path.GetInvalidFileNameChars())) + ".plan");
            PlanFile.Save(p, p.Path);
            return true;
        }

        public event MSP._EProjectApp2_ProjectBeforeSaveEventHandler ProjectBeforeSave;
        public event MSP._EProjectApp2_ProjectBeforeCloseEventHandler ProjectBeforeClose;
        public event MSP._EProjectApp2_ProjectTaskNewEventHandler ProjectTaskNew;
        public event MSP._EProjectApp2_ProjectResourceNewEventHandler ProjectResourceNew;
        public event MSP._EProjectApp2_ProjectAssignmentNewEventHandler ProjectAssignmentNew;
        public event MSP._EProjectApp2_ProjectBeforeTaskChange2EventHandler ProjectBeforeTaskChange2;
        public event MSP._EProjectApp2_ProjectBeforeResourceChange2EventHandler ProjectBeforeResourceChange2;
        public event MSP._EProjectApp2_ProjectBeforeAssignmentChange2EventHandler ProjectBeforeAssignmentChange2;
        public event MSP._EProjectApp2_ProjectBeforeTaskDelete2EventHandler ProjectBeforeTaskDelete2;
        public event MSP._EProjectApp2_ProjectBeforeResourceDelete2EventHandler ProjectBeforeResourceDelete2;
        public event MSP._EProjectApp2_ProjectBeforeAssignmentDelete2EventHandler ProjectBeforeAssignmentDelete2;
        public event MSP._EProjectApp2_WindowSelectionChangeEventHandler WindowSelectionChange;
        public event MSP._EProjectApp2_WindowViewChangeEventHandler WindowViewChange;

        internal bool RaiseTaskChange(HostTask t, MSP.PjField f, object v) { return Raise(i => { if (ProjectBeforeTaskChange2 != null) ProjectBeforeTaskChange2(t, f, v, i); }); }
        internal bool RaiseResourceChange(HostResource r, MSP.PjField f, object v) { return Raise(i => { if (ProjectBeforeResourceChange2 != null) ProjectBeforeResourceChange2(r, f, v, i); }); }
        internal bool RaiseAssignmentChange(HostAssignment a, MSP.PjAssignmentField f, object v) { return Raise(i => { if (ProjectBeforeAssignmentChange2 != null) ProjectBeforeAssignmentChange2(a, f, v, i); }); }
        internal bool RaiseTaskDelete(HostTask t) { return Raise(i => { if (ProjectBeforeTaskDelete2 != null) ProjectBeforeTaskDelete2(t, i); }); }
        internal bool RaiseResourceDelete(HostResource r) { return Raise(i => { if (ProjectBeforeResourceDelete2 != null) ProjectBeforeResourceDelete2(r, i); }); }
        internal bool RaiseAssignmentDelete(HostAssignment a) { return Raise(i => { if (ProjectBeforeAssignmentDelete2 != null) ProjectBeforeAssignmentDelete2(a, i); }); }
        internal void RaiseTaskNew(HostProject p, int id) { Raise(i => { if (ProjectTaskNew != null) ProjectTaskNew(p, id); }); }
        internal void RaiseResourceNew(HostProject p, int id) { Raise(i => { if (ProjectResourceNew != null) ProjectResourceNew(p, id); }); }
        internal void RaiseAssignmentNew(HostProject p, int id) { Raise(i => { if (ProjectAssignmentNew != null) ProjectAssignmentNew(p, id); }); }
    }

    public class HostProjects : MSP.Projects
    {
        readonly HostApplication app;
        public HostProjects(HostApplication app) { this.app = app; }
        public int Count { get { return app.OpenProjects.Count; } }
        public MSP.Project Add(object DisplayProjectInfo, object Template, object FileNewDialog) { return app.NewProject(); }
        public IEnumerator GetEnumerator() { return app.OpenProjects.ToList().GetEnumerator(); }
    }

    public class HostProject : MSP.Project
    {
        public readonly HostApplication App;
        public readonly HostTask Summary;
        public readonly List<HostTask> TaskList = new List<HostTask>();
        public readonly List<HostResource> ResourceList = new List<HostResource>();
        public string Path;
        public DateTime StartDate = DateTime.Today;
        public int NextUid = 1;

        public HostProject(HostApplication app)
        {
            App = app;
            Summary = new HostTask(this, 0, 0);
            Summary.F["Guid"] = "{" + System.Guid.NewGuid().ToString().ToUpper() + "}";
            CurrentView = "Gantt Chart";
        }

        public string Name { get; set; }
        public string Title { get; set; }
        public string FullName { get { return Path ?? Name; } }
        public string CurrentView { get; set; }
        public bool DisplayProjectSummaryTask { get; set; }
        public MSP.Task ProjectSummaryTask { get { return Summary; } }
        public MSP.Tasks Tasks { get { return new HostTasks(this, TaskList); } }
        public MSP.Resources Resources { get { return new HostResources(this); } }
        public void Activate() { App.Active = this; }

        /// <summary>Appends at the level of the task above, or inserts before the task with ID Before at its level.</summary>
        public HostTask AddTask(string name, object before)
        {
            int pos = TaskList.Count;
            int level = pos > 0 ? TaskList[pos - 1].OutlineLevel : 1;
            if (before is int && (int)before >= 1 && (int)before <= TaskList.Count)
            {
                pos = (int)before - 1;
                level = TaskList[pos].OutlineLevel;
            }
            HostTask t = new HostTask(this, NextUid++, level);
            t.F["Name"] = name;
            t.F["Start"] = StartDate;
            t.F["Finish"] = StartDate;
            t.F["Created"] = DateTime.Now;
            t.F["Guid"] = "{" + System.Guid.NewGuid().ToString().ToUpper() + "}";
            TaskList.Insert(pos, t);
            App.RaiseTaskNew(this, t.UniqueID);
            App.OnChanged();
            return t;
        }

        public HostResource AddResource(string name)
        {
            HostResource r = new HostResource(this, NextUid++);
            r.F["Name"] = name;
            ResourceList.Add(r);
            App.RaiseResourceNew(this, r.UniqueID);
            App.OnChanged();
            return r;
        }

        public HostAssignment AddAssignment(HostTask t, HostResource r)
        {
            HostAssignment a = new HostAssignment(t, r, NextUid++);
            a.F["Work"] = t.DurationMinutes;
            t.AssignmentList.Add(a);
            App.RaiseAssignmentNew(this, a.UniqueID);
            App.OnChanged();
            return a;
        }

        /// <summary>Moves a task and its subtasks one outline level in or out, as far as the outline allows.</summary>
        public void Indent(HostTask t, int delta)
        {
            int i = TaskList.IndexOf(t);
            if (delta > 0 && (i == 0 || TaskList[i - 1].OutlineLevel < t.OutlineLevel)) return;
            if (delta < 0 && t.OutlineLevel <= 1) return;
            foreach (HostTask x in t.Subtree().ToList()) x.F["OutlineLevel"] = x.OutlineLevel + delta;
            t.F["OutlineLevel"] = t.OutlineLevel + delta;
            App.OnChanged();
        }

        public void DeleteTask(HostTask t)
        {
            List<HostTask> all = new[] { t }.Concat(t.Subtree()).ToList();
            foreach (HostTask x in all)
            {
                if (!App.RaiseTaskDelete(x)) return;
            }
            foreach (HostTask x in all) TaskList.Remove(x);
            foreach (HostTask x in TaskList)
                x.F["Predecessors"] = string.Join(",", x.PredecessorIds.Where(id => !all.Any(d => d.UniqueID == id)));
            App.OnChanged();
        }

        public void DeleteResource(HostResource r)
        {
            if (!App.RaiseResourceDelete(r)) return;
            foreach (HostTask t in TaskList) t.AssignmentList.RemoveAll(a => a.Resource == r);
            ResourceList.Remove(r);
            App.OnChanged();
        }
    }

    public class HostTasks : MSP.Tasks
    {
        readonly HostProject p;
        readonly List<HostTask> items;
        public HostTasks(HostProject p, List<HostTask> items) { this.p = p; this.items = items; }
        public int Count { get { return items.Count; } }
        public MSP.Task this[int Index] { get { return items.FirstOrDefault(t => t.UniqueID == Index); } }
        public MSP.Task Add(object Name, object Before) { return p.AddTask(Name == Type.Missing ? "" : (string)Name, Before); }
        public IEnumerator GetEnumerator() { return items.ToList().GetEnumerator(); }
    }

    public class HostTask : FieldHolder, MSP.Task
    {
        public readonly HostProject P;
        public readonly List<HostAssignment> AssignmentList = new List<HostAssignment>();
        internal override HostApplication App { get { return P.App; } }

        public HostTask(HostProject p, int uid, int level)
        {
            P = p;
            F["UniqueID"] = uid;
            F["OutlineLevel"] = level;
        }

        protected override bool BeforeChange(string name, object value)
        {
            MSP.PjField f;
            return !Enum.TryParse("pjTask" + name, out f) || App.RaiseTaskChange(this, f, value);
        }

        bool IsSummaryTask { get { return UniqueID == 0; } }

        public IEnumerable<HostTask> Subtree()
        {
            if (IsSummaryTask) return P.TaskList;
            int i = P.TaskList.IndexOf(this);
            return P.TaskList.Skip(i + 1).TakeWhile(t => t.OutlineLevel > OutlineLevel);
        }

        public List<HostTask> Children() { return Subtree().Where(t => t.OutlineLevel == OutlineLevel + 1).ToList(); }

        public int UniqueID { get { return (int)F["UniqueID"]; } }
        public short OutlineLevel { get { return (short)(int)F["OutlineLevel"]; } set { P.Indent(this, value - OutlineLevel); } }
        public int ID { get { return IsSummaryTask ? 0 : P.TaskList.IndexOf(this) + 1; } }
        public string Name { get { return Text("Name"); } set { Set("Name", value); } }
        public string Guid { get { return Text("Guid"); } }
        public object Created { get { return Date("Created"); } }
        public dynamic Summary { get { return IsSummaryTask || Children().Count > 0; } }

        public string WBS
        {
            get
            {
                if (IsSummaryTask) return "0";
                List<string> parts = new List<string>();
                for (HostTask t = this; t != null && !t.IsSummaryTask; t = (HostTask)t.OutlineParent)
                {
                    HostTask parent = (HostTask)t.OutlineParent;
                    parts.Insert(0, (parent.Children().IndexOf(t) + 1).ToString());
                }
                return string.Join(".", parts);
            }
            set { }
        }

        public string OutlineNumber { get { return WBS; } }

        public MSP.Task OutlineParent
        {
            get
            {
                if (IsSummaryTask) return null;
                int i = P.TaskList.IndexOf(this);
                return P.TaskList.Take(i).LastOrDefault(t => t.OutlineLevel < OutlineLevel) ?? P.Summary;
            }
        }

        public MSP.Tasks OutlineChildren { get { return new HostTasks(P, Children()); } }

        internal List<int> PredecessorIds { get { return Text("Predecessors").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList(); } }

        /// <summary>The UniqueIDs of the tasks this one follows, comma separated.</summary>
        public string Predecessors { get { return Text("Predecessors"); } set { Set("Predecessors", value); } }
        public MSP.Tasks PredecessorTasks { get { return new HostTasks(P, P.TaskList.Where(t => PredecessorIds.Contains(t.UniqueID)).ToList()); } }
        public MSP.Tasks SuccessorTasks { get { return new HostTasks(P, P.TaskList.Where(t => t.PredecessorIds.Contains(UniqueID)).ToList()); } }
        public MSP.Assignments Assignments { get { return new HostAssignments(this); } }
        public string ResourceNames { get { return string.Join(",", AssignmentList.Select(a => a.ResourceName)); } }

        public object Start
        {
            get { List<HostTask> c = Children(); return c.Count > 0 ? c.Min(t => (DateTime)t.Start) : Get("Start", P.StartDate); }
            set { Set("Start", value); if ((DateTime)Get("Finish", P.StartDate) < (DateTime)Get("Start", P.StartDate)) F["Finish"] = F["Start"]; }
        }

        public object Finish
        {
            get { List<HostTask> c = Children(); return c.Count > 0 ? c.Max(t => (DateTime)t.Finish) : Get("Finish", P.StartDate); }
            set { Set("Finish", value); }
        }

        internal double DurationMinutes
        {
            get { return (bool)Milestone ? 0.0 : (((DateTime)Finish).Date - ((DateTime)Start).Date).Days * 480.0 + 480.0; }
        }

        public object Duration { get { return DurationMinutes; } set { Finish = ((DateTime)Start).AddDays(Math.Max(0, Convert.ToDouble(value) / 480 - 1)); } }

        public object Work
        {
            get
            {
                List<HostTask> c = Children();
                if (c.Count > 0) return c.Sum(t => (double)t.Work);
                return AssignmentList.Count > 0 ? AssignmentList.Sum(a => (double)a.Work) : Number("Work");
            }
            set { Set("Work", value); }
        }

        public object BaselineWork { get { return Number("BaselineWork"); } set { Set("BaselineWork", value); } }
        public object Milestone { get { return Flag("Milestone"); } set { Set("Milestone", value); } }
        public dynamic PercentComplete { get { return (int)Get("PercentComplete", 0); } set { Set("PercentComplete", value); } }
        public object ActualStart { get { return Date("ActualStart"); } set { Set("ActualStart", value); } }
        public object ActualFinish { get { return Date("ActualFinish"); } set { Set("ActualFinish", value); } }
        public object BaselineStart { get { return Date("BaselineStart"); } set { Set("BaselineStart", value); } }
        public object BaselineFinish { get { return Date("BaselineFinish"); } set { Set("BaselineFinish", value); } }
        public string BaselineStartText { get { return DateText(BaselineStart); } set { BaselineStart = value; } }
        public string BaselineFinishText { get { return DateText(BaselineFinish); } set { BaselineFinish = value; } }
        public dynamic Flag18 { get { return Flag("Flag18"); } set { Set("Flag18", value); } }
        public dynamic Flag20 { get { return Flag("Flag20"); } set { Set("Flag20", value); } }
        public dynamic Active { get { return (bool)Get("Active", true); } set { Set("Active", value); } }
        public double Number20 { get { return Number("Number20"); } set { Set("Number20", value); } }
        public string Text11 { get { return Text("Text11"); } set { Set("Text11", value); } }
        public string Text12 { get { return Text("Text12"); } set { Set("Text12", value); } }
        public string Text13 { get { return Text("Text13"); } set { Set("Text13", value); } }
        public string Text14 { get { return Text("Text14"); } set { Set("Text14", value); } }
        public string Text15 { get { return Text("Text15"); } set { Set("Text15", value); } }
        public string Text20 { get { return Text("Text20"); } set { Set("Text20", value); } }
        public string Text21 { get { return Text("Text21"); } set { Set("Text21", value); } }
        public string Text30 { get { return Text("Text30"); } set { Set("Text30", value); } }

        public void Delete() { P.DeleteTask(this); }
        public void OutlineIndent() { P.Indent(this, 1); }
        public void OutlineOutdent() { P.Indent(this, -1); }

        static string DateText(object d) { return d is DateTime ? ((DateTime)d).ToShortDateString() : "NA"; }
    }

    public class HostResources : MSP.Resources
    {
        readonly HostProject p;
        public HostResources(HostProject p) { this.p = p; }
        public int Count { get { return p.ResourceList.Count; } }
        public MSP.Resource this[int Index] { get { return p.ResourceList.FirstOrDefault(r => r.UniqueID == Index); } }
        public MSP.Resource Add(object Name, object Before) { return p.AddResource(Name == Type.Missing ? "" : (string)Name); }
        public IEnumerator GetEnumerator() { return p.ResourceList.ToList().GetEnumerator(); }
    }

    public class HostResource : FieldHolder, MSP.Resource
    {
        public readonly HostProject P;
        internal override HostApplication App { get { return P.App; } }

        public HostResource(HostProject p, int uid)
        {
            P = p;
            F["UniqueID"] = uid;
        }

        protected override bool BeforeChange(string name, object value)
        {
            MSP.PjField f;
            return !Enum.TryParse("pjResource" + name, out f) || App.RaiseResourceChange(this, f, value);
        }

        public int ID { get { return P.ResourceList.IndexOf(this) + 1; } }
        public int UniqueID { get { return (int)F["UniqueID"]; } }
        public string Name { get { return Text("Name"); } set { Set("Name", value); } }
        public string EMailAddress { get { return Text("EMailAddress"); } set { Set("EMailAddress", value); } }
        public dynamic Flag20 { get { return Flag("Flag20"); } set { Set("Flag20", value); } }
        public string Text20 { get { return Text("Text20"); } set { Set("Text20", value); } }
        public string Text21 { get { return Text("Text21"); } set { Set("Text21", value); } }
        public MSP.Assignments Assignments { get { return new HostAssignments(null, P.TaskList.SelectMany(t => t.AssignmentList).Where(a => a.Resource == this).ToList()); } }
        public void Delete() { P.DeleteResource(this); }
    }

    public class HostAssignments : MSP.Assignments
    {
        readonly HostTask task;
        readonly List<HostAssignment> items;
        public HostAssignments(HostTask task, List<HostAssignment> items = null) { this.task = task; this.items = items ?? task.AssignmentList; }
        public int Count { get { return items.Count; } }

        /// <summary>Assigns the resource with ID ResourceID to this task.</summary>
        public MSP.Assignment Add(object TaskID, object ResourceID, object Units)
        {
            return task.P.AddAssignment(task, task.P.ResourceList[Convert.ToInt32(ResourceID) - 1]);
        }

        public IEnumerator GetEnumerator() { return items.ToList().GetEnumerator(); }
    }

    public class HostAssignment : FieldHolder, MSP.Assignment
    {
        public readonly HostTask Task;
        public readonly HostResource Resource;
        internal override HostApplication App { get { return Task.P.App; } }

        public HostAssignment(HostTask task, HostResource resource, int uid)
        {
            Task = task;
            Resource = resource;
            F["UniqueID"] = uid;
        }

        protected override bool BeforeChange(string name, object value)
        {
            MSP.PjAssignmentField f;
            return !Enum.TryParse("pjAssignment" + name, out f) || App.RaiseAssignmentChange(this, f, value);
        }

        public int Index { get { return Task.AssignmentList.IndexOf(this) + 1; } }
        public int UniqueID { get { return (int)F["UniqueID"]; } }
        public int TaskUniqueID { get { return Task.UniqueID; } }
        public int ResourceUniqueID { get { return Resource.UniqueID; } }
        public string ResourceName { get { return Resource.Name; } }
        public object Work { get { return Number("Work"); } set { Set("Work", value); } }
        public object BaselineWork { get { return Number("BaselineWork"); } set { Set("BaselineWork", value); } }
        public object ActualWork { get { return Number("ActualWork"); } set { Set("ActualWork", value); } }
        public object BaselineStart { get { return Date("BaselineStart"); } set { Set("BaselineStart", value); } }
        public object BaselineFinish { get { return Date("BaselineFinish"); } set { Set("BaselineFinish", value); } }
        public object ActualStart { get { return Date("ActualStart"); } set { Set("ActualStart", value); } }
        public object ActualFinish { get { return Date("ActualFinish"); } set { Set("ActualFinish", value); } }
        public double Number20 { get { return Number("Number20"); } set { Set("Number20", value); } }
        public string Text20 { get { return Text("Text20"); } set { Set("Text20", value); } }
        public string Text21 { get { return Text("Text21"); } set { Set("Text21", value); } }

        public void Delete()
        {
            if (!App.RaiseAssignmentDelete(this)) return;
            Task.AssignmentList.Remove(this);
            App.OnChanged();
        }
    }

    public class HostSelection : MSP.Selection
    {
        public MSP.Tasks Tasks { get; set; }
    }

    public class HostView : MSP.View
    {
        public HostView(string name) { Name = name; }
        public string Name { get; set; }
        public MSP.PjItemType Type { get { return Name.StartsWith("Resource") ? MSP.PjItemType.pjResourceItem : MSP.PjItemType.pjTaskItem; } }
    }

    public class HostWindow : MSP.Window
    {
        public string Caption { get; set; }
    }
}
