// The Project stand-in's own plain plan format: one line a record (Project, Summary, Task, Resource,
// Assignment), tab-separated name=value fields, each value typed by a prefix (s: text, b: yes/no,
// n: number, i: whole number, d: date). Tasks stand in outline order.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace ProjectHost
{
    public static class PlanFile
    {
        const string Header = "ProjectHost plan 1";

        public static void Save(HostProject p, string path)
        {
            List<string> lines = new List<string> { Header };
            lines.Add(Line("Project", new Dictionary<string, object>
            {
                { "Name", p.Name }, { "Title", p.Title }, { "CurrentView", p.CurrentView }, { "StartDate", p.StartDate }, { "NextUid", p.NextUid }
            }));
            lines.Add(Line("Summary", p.Summary.F));
            lines.AddRange(p.TaskList.Select(t => Line("Task", t.F)));
            lines.AddRange(p.ResourceList.Select(r => Line("Resource", r.F)));
            foreach (HostTask t in p.TaskList)
            {
                foreach (HostAssignment a in t.AssignmentList)
                {
                    Dictionary<string, object> f = new Dictionary<string, object>(a.F) { { "Task", t.UniqueID }, { "Resource", a.Resource.UniqueID } };
                    lines.Add(Line("Assignment", f));
                }
            }
            File.WriteAllLines(path, lines);
        }

        public static HostProject Load(HostApplication app, string path)
        {
            string[] lines = File.ReadAllLines(path);
            if (lines.Length == 0 || lines[0] != Header) throw new InvalidDataException(path + " is not a plan file.");
            HostProject p = new HostProject(app) { Path = System.IO.Path.GetFullPath(path) };
            foreach (string line in lines.Skip(1).Where(l => l.Length > 0))
            {
                string[] parts = line.Split('\t');
                Dictionary<string, object> f = parts.Skip(1).ToDictionary(s => s.Substring(0, s.IndexOf('=')), s => Decode(s.Substring(s.IndexOf('=') + 1)));
                switch (parts[0])
                {
                    case "Project":
                        p.Name = (string)f["Name"];
                        p.Title = f.ContainsKey("Title") ? (string)f["Title"] : null;
                        p.CurrentView = (string)f["CurrentView"];
                        p.StartDate = (DateTime)f["StartDate"];
                        p.NextUid = (int)f["NextUid"];
                        break;
                    case "Summary":
                        Fill(p.Summary, f);
                        break;
                    case "Task":
                        HostTask t = new HostTask(p, (int)f["UniqueID"], (int)f["OutlineLevel"]);
                        Fill(t, f);
                        p.TaskList.Add(t);
                        break;
                    case "Resource":
                        HostResource r = new HostResource(p, (int)f["UniqueID"]);
                        Fill(r, f);
                        p.ResourceList.Add(r);
                        break;
                    case "Assignment":
                        HostTask task = p.TaskList.First(x => x.UniqueID == (int)f["Task"]);
                        HostAssignment a = new HostAssignment(task, p.ResourceList.First(x => x.UniqueID == (int)f["Resource"]), (int)f["UniqueID"]);
                        f.Remove("Task");
                        f.Remove("Resource");
                        Fill(a, f);
                        task.AssignmentList.Add(a);
                        break;
                }
            }
            return p;
        }

        static void Fill(FieldHolder h, Dictionary<string, object> f)
        {
            foreach (KeyValuePair<string, object> kv in f) h.F[kv.Key] = kv.Value;
        }

        static string Line(string kind, IDictionary<string, object> fields)
        {
            return kind + string.Concat(fields.Where(kv => kv.Value != null).Select(kv => "\t" + kv.Key + "=" + Encode(kv.Value)));
        }

        static string Encode(object v)
        {
            if (v is bool) return "b:" + v;
            if (v is double) return "n:" + ((double)v).ToString("R", CultureInfo.InvariantCulture);
            if (v is int) return "i:" + v;
            if (v is DateTime) return "d:" + ((DateTime)v).ToString("s", CultureInfo.InvariantCulture);
            return "s:" + v.ToString().Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static object Decode(string s)
        {
            string v = s.Substring(2);
            switch (s[0])
            {
                case 'b': return bool.Parse(v);
                case 'n': return double.Parse(v, CultureInfo.InvariantCulture);
                case 'i': return int.Parse(v);
                case 'd': return DateTime.Parse(v, CultureInfo.InvariantCulture);
                default: return v.Replace("\\r", "\r").Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");
            }
        }
    }
}
