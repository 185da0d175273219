// The Project stand-in's window: the open plan's current view as a table, the host's own File,
// Task, Resource and View menus, and the menus that add-ins added to the menu bar.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Tools;
using MSP = Microsoft.Office.Interop.MSProject;

namespace ProjectHost
{
    public class MainForm : Form
    {
        readonly HostApplication app;
        readonly AddInBase addIn;
        readonly MenuStrip menu = new MenuStrip();
        readonly DataGridView grid = new DataGridView();
        readonly ToolStripMenuItem assignMenu = new ToolStripMenuItem("&Assign Resource");
        bool refreshing;
        bool refreshQueued;

        public MainForm(HostApplication app, AddInBase addIn)
        {
            this.app = app;
            this.addIn = addIn;
            Width = 1000;
            Height = 600;
            grid.Dock = DockStyle.Fill;
            grid.AllowUserToAddRows = false;
            grid.RowHeadersWidth = 50;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.CellEndEdit += Grid_CellEndEdit;
            grid.SelectionChanged += Grid_SelectionChanged;
            Controls.Add(grid);

            ToolStripMenuItem file = new ToolStripMenuItem("&File");
            file.DropDownItems.Add("&Open...", null, (s, e) => OpenFile());
            file.DropDownItems.Add("&Save", null, (s, e) => { if (app.Active != null) app.FileSave(); });
            file.DropDownItems.Add("&Close", null, (s, e) => { if (app.Active != null) app.CloseProject(app.Active); });
            ToolStripMenuItem task = new ToolStripMenuItem("&Task");
            task.DropDownItems.Add("&Insert Task", null, (s, e) => { HostTask t = SelectedTask(); app.Active.AddTask("New Task", t == null ? Type.Missing : (object)t.ID); });
            task.DropDownItems.Add("&Delete Task", null, (s, e) => { HostTask t = SelectedTask(); if (t != null) t.Delete(); });
            task.DropDownItems.Add("Indent", null, (s, e) => { HostTask t = SelectedTask(); if (t != null) t.OutlineIndent(); });
            task.DropDownItems.Add("Outdent", null, (s, e) => { HostTask t = SelectedTask(); if (t != null) t.OutlineOutdent(); });
            task.DropDownItems.Add(assignMenu);
            task.DropDownItems.Add("&Remove Assignments", null, (s, e) => { HostTask t = SelectedTask(); if (t != null) foreach (HostAssignment a in t.AssignmentList.ToList()) a.Delete(); });
            task.DropDownOpening += (s, e) => FillAssignMenu();
            ToolStripMenuItem resource = new ToolStripMenuItem("&Resource");
            resource.DropDownItems.Add("&Add Resource", null, (s, e) => app.Active.AddResource("New Resource"));
            resource.DropDownItems.Add("&Delete Resource", null, (s, e) => { HostResource r = SelectedItem() as HostResource; if (r != null) r.Delete(); });
            ToolStripMenuItem view = new ToolStripMenuItem("&View");
            view.DropDownItems.Add("&Gantt Chart", null, (s, e) => app.ViewApplyEx("Gantt Chart", Type.Missing, Type.Missing));
            view.DropDownItems.Add("&Resource Sheet", null, (s, e) => app.ViewApplyEx("Resource Sheet", Type.Missing, Type.Missing));
            menu.Items.AddRange(new ToolStripItem[] { file, task, resource, view });
            foreach (HostControl c in ((HostControls)app.Bars.ActiveMenuBar.Controls).Items) menu.Items.Add(MenuFor(c));
            MainMenuStrip = menu;
            Controls.Add(menu);

            app.Changed += QueueRefresh;
            FormClosing += MainForm_FormClosing;
            RefreshView();
        }

        ToolStripItem MenuFor(HostControl c)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(c.Caption) { ToolTipText = c.TooltipText, Tag = c };
            HostPopup popup = c as HostPopup;
            if (popup != null)
            {
                foreach (HostControl child in ((HostControls)popup.Controls).Items)
                {
                    if (child.BeginGroup && item.DropDownItems.Count > 0) item.DropDownItems.Add(new ToolStripSeparator());
                    item.DropDownItems.Add(MenuFor(child));
                }
                item.DropDownOpening += (s, e) => { foreach (ToolStripItem i in item.DropDownItems) if (i.Tag is HostControl) i.Enabled = ((HostControl)i.Tag).Enabled; };
            }
            else
            {
                item.Click += (s, e) => { ((HostButton)c).Execute(); RefreshView(); };
            }
            return item;
        }

        void FillAssignMenu()
        {
            assignMenu.DropDownItems.Clear();
            if (app.Active == null) return;
            foreach (HostResource r in app.Active.ResourceList)
            {
                HostResource res = r;
                assignMenu.DropDownItems.Add(r.Name, null, (s, e) => { HostTask t = SelectedTask(); if (t != null) app.Active.AddAssignment(t, res); });
            }
        }

        void OpenFile()
        {
            using (OpenFileDialog dlg = new OpenFileDialog { Filter = "Plans (*.plan)|*.plan" })
            {
                if (dlg.ShowDialog(this) == DialogResult.OK) app.Open(dlg.FileName);
            }
        }

        bool ResourceView { get { return app.Active != null && new HostView(app.Active.CurrentView).Type == MSP.PjItemType.pjResourceItem; } }

        object SelectedItem() { return grid.CurrentRow == null ? null : grid.CurrentRow.Tag; }
        HostTask SelectedTask() { return SelectedItem() as HostTask; }

        void QueueRefresh()
        {
            if (refreshQueued || !IsHandleCreated) return;
            refreshQueued = true;
            BeginInvoke((Action)RefreshView);
        }

        public void RefreshView()
        {
            refreshQueued = false;
            refreshing = true;
            HostProject p = app.Active;
            Text = "Microsoft Project stand-in" + (p == null ? "" : " - " + p.Name + " [" + p.CurrentView + "]");
            grid.Rows.Clear();
            grid.Columns.Clear();
            if (p != null)
            {
                foreach (string c in app.Tables[app.CurrentTable]) grid.Columns.Add(c.Replace(" ", ""), c);
                List<FieldHolder> rows = ResourceView ? p.ResourceList.Cast<FieldHolder>().ToList()
                    : (p.DisplayProjectSummaryTask ? new[] { p.Summary } : new HostTask[0]).Concat(p.TaskList).Cast<FieldHolder>().ToList();
                foreach (FieldHolder h in rows)
                {
                    DataGridViewRow row = grid.Rows[grid.Rows.Add(app.Tables[app.CurrentTable].Select(c => (object)Format(h, c.Replace(" ", ""))).ToArray())];
                    row.Tag = h;
                    HostTask t = h as HostTask;
                    row.HeaderCell.Value = t != null ? t.ID.ToString() : ((HostResource)h).ID.ToString();
                    if (t != null && grid.Columns.Contains("Name")) row.Cells["Name"].Style.Padding = new Padding(t.OutlineLevel * 12, 0, 0, 0);
                }
            }
            refreshing = false;
        }

        static string Format(FieldHolder h, string field)
        {
            object v = h.GetType().GetProperty(field) != null ? h.GetType().GetProperty(field).GetValue(h) : null;
            if (field.EndsWith("Work")) return ((double)v / 60).ToString("0.##") + "h";
            if (field == "Duration") return ((double)v / 480).ToString("0.##") + "d";
            if (v is DateTime) return ((DateTime)v).ToShortDateString();
            if (v is bool) return (bool)v ? "Yes" : "No";
            return v == null ? "" : v.ToString();
        }

        void Grid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            FieldHolder h = (FieldHolder)grid.Rows[e.RowIndex].Tag;
            string field = grid.Columns[e.ColumnIndex].Name;
            string text = Convert.ToString(grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value) ?? "";
            System.Reflection.PropertyInfo prop = h.GetType().GetProperty(field);
            try
            {
                if (prop == null || !prop.CanWrite) return;
                if (field.EndsWith("Work")) prop.SetValue(h, double.Parse(text.TrimEnd('h'), CultureInfo.CurrentCulture) * 60);
                else if (field == "Duration") prop.SetValue(h, double.Parse(text.TrimEnd('d'), CultureInfo.CurrentCulture) * 480);
                else prop.SetValue(h, text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "The value is not valid: " + ex.Message, "Microsoft Project stand-in");
            }
            finally
            {
                QueueRefresh();
            }
        }

        void Grid_SelectionChanged(object sender, EventArgs e)
        {
            if (refreshing || app.Active == null) return;
            List<HostTask> tasks = grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Tag).OfType<HostTask>().ToList();
            app.Select(tasks, ResourceView ? MSP.PjMouseDownSelect.pjSelectResource : MSP.PjMouseDownSelect.pjSelectTask);
        }

        void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            foreach (HostProject p in app.OpenProjects.ToList())
            {
                if (!app.CloseProject(p)) { e.Cancel = true; return; }
            }
            app.Changed -= QueueRefresh;
            addIn.Stop();
        }
    }
}
