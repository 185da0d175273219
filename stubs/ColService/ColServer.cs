// Stand-in for the Connections Online service, which cannot be had here: a small HTTP server on a
// loopback address. Its data (sites with their logins, people and projects) is read from a JSON file
// and kept in memory. Each call is a POST of a JSON request to /login, /individuals, /projects,
// /import or /sync, answered with JSON whose Error is empty on success.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ColService
{
    public class Data { public List<Site> Sites = new List<Site>(); }

    public class Site
    {
        public Guid Id; public string Name; public bool FeatureProject; public bool FeatureResource;
        public List<Login> Logins = new List<Login>();
        public List<Person> People = new List<Person>();
        public List<Proj> Projects = new List<Proj>();
    }

    public class Login { public string User; public string Password; }

    public class Person
    {
        public Guid Id; public string FirstName; public string LastName; public string Email;
        public string FullName { get { return FirstName + " " + LastName; } }
    }

    public class Proj
    {
        public Guid Id; public string Name; public int Status; public Guid OrganizationId; public string OrganizationName;
        public DateTime? StartDateProjected, EndDateProjected, StartDateActual, EndDateActual;
        public List<Item> Tasks = new List<Item>();
        public List<Gone> Deleted = new List<Gone>();
    }

    /// <summary>A task: Rank orders it among the tasks with the same parent.</summary>
    public class Item
    {
        public Guid Id; public string Name; public Guid? ParentId; public int Rank;
        public DateTime? StartDateProjected, EndDateProjected, StartDateActual, EndDateActual;
        public bool Milestone;
        public List<Work> Assignments = new List<Work>();
        public DateTime Modified;
    }

    public class Work { public Guid IndividualId; public double PlannedHours; public double ManualHours; }

    public class Gone { public Guid Id; public DateTime When; }

    public class ColServer
    {
        readonly HttpListener listener = new HttpListener();
        public readonly Data Data;

        /// <summary>prefix: the address to listen on, as http://127.0.0.1:8731/</summary>
        public ColServer(string prefix, string dataFile)
        {
            Data = JsonConvert.DeserializeObject<Data>(File.ReadAllText(dataFile));
            listener.Prefixes.Add(prefix);
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                JObject answer;
                try
                {
                    string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    lock (Data) answer = Handle(ctx.Request.Url.AbsolutePath.Trim('/'), JObject.Parse(body));
                }
                catch (Exception e)
                {
                    answer = new JObject { { "Error", e.Message } };
                }
                byte[] bytes = Encoding.UTF8.GetBytes(answer.ToString(Formatting.None));
                ctx.Response.ContentType = "application/json";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        public JObject Handle(string method, JObject req)
        {
            Site site = Data.Sites.FirstOrDefault(s => s.Logins.Any(l => l.User == (string)req["User"] && l.Password == (string)req["Password"]));
            if (site == null) return Fail("The user name or password is not correct.");
            if (method == "login")
                return new JObject { { "SiteId", site.Id }, { "FeatureProject", site.FeatureProject }, { "FeatureResource", site.FeatureResource } };
            if (method == "individuals")
                return new JObject { { "Individuals", JArray.FromObject(site.People.Select(Individual)) } };
            if (!site.FeatureProject) return Fail("Projects are not enabled for this site.");
            if (method == "projects")
                return new JObject { { "Projects", JArray.FromObject(site.Projects.Select(ProjectInfo)) } };
            Proj p = null;
            if (req["ProjectId"] != null && req["ProjectId"].Type != JTokenType.Null)
            {
                p = site.Projects.FirstOrDefault(x => x.Id == (Guid)req["ProjectId"]);
                if (p == null) return Fail("The project is not found in Connections Online.");
            }
            if (method == "import" && p != null) return Import(site, p);
            if (method == "sync") return Sync(site, p, req);
            return Fail("Unknown request.");
        }

        static JObject Fail(string message) { return new JObject { { "Error", message } }; }

        static object Individual(Person x)
        {
            return new { x.Id, x.FirstName, x.LastName, x.FullName, FullOrderedName = x.LastName + ", " + x.FirstName, x.Email };
        }

        static object ProjectInfo(Proj p)
        {
            return new { p.Id, p.Name, p.Status, p.OrganizationId, p.OrganizationName, p.StartDateProjected, p.EndDateProjected, p.StartDateActual, p.EndDateActual };
        }

        /// <summary>The tasks in outline order, each with its level.</summary>
        static IEnumerable<Tuple<Item, int>> Outline(Proj p, Guid? parent = null, int level = 1)
        {
            foreach (Item t in p.Tasks.Where(x => x.ParentId == parent).OrderBy(x => x.Rank))
            {
                yield return Tuple.Create(t, level);
                foreach (Tuple<Item, int> c in Outline(p, t.Id, level + 1)) yield return c;
            }
        }

        static string People(Site site, Item t)
        {
            return string.Join(";", t.Assignments.Select(a => string.Join("|", a.IndividualId, site.People.First(x => x.Id == a.IndividualId).FullName,
                a.PlannedHours.ToString(CultureInfo.InvariantCulture), a.ManualHours.ToString(CultureInfo.InvariantCulture))));
        }

        static JObject TaskInfo(Site site, Item t, int level, int rank)
        {
            return JObject.FromObject(new
            {
                t.Id, t.Name, Level = level, RankOrder = rank, t.ParentId, t.StartDateProjected, t.EndDateProjected, t.StartDateActual, t.EndDateActual,
                t.Milestone, PeopleResponsible = People(site, t)
            });
        }

        JObject Import(Site site, Proj p)
        {
            List<Tuple<Item, int>> outline = Outline(p).ToList();
            IEnumerable<Guid> people = p.Tasks.SelectMany(t => t.Assignments).Select(a => a.IndividualId).Distinct();
            return new JObject
            {
                { "Projects", JArray.FromObject(new[] { ProjectInfo(p) }) },
                { "Tasks", new JArray(outline.Select((x, i) => TaskInfo(site, x.Item1, x.Item2, i + 1))) },
                { "Individuals", JArray.FromObject(people.Select(id => new { IndividualId = id, IndividualFullName = site.People.First(x => x.Id == id).FullName })) }
            };
        }

        /// <summary>Applies a plan's changes and answers with the ids it made and what changed here since the plan's last sync.</summary>
        JObject Sync(Site site, Proj p, JObject req)
        {
            DateTime now = DateTime.Now;
            now = now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond));
            DateTime? last = req["LastSync"].Type == JTokenType.Null ? (DateTime?)null : (DateTime)req["LastSync"];
            if (p == null)
            {
                p = new Proj { Id = Guid.NewGuid(), Status = 1, OrganizationId = site.Id, OrganizationName = site.Name };
                site.Projects.Add(p);
            }
            p.Name = (string)req["Name"];
            p.StartDateProjected = (DateTime?)req["StartDateProjected"] ?? p.StartDateProjected;
            p.EndDateProjected = (DateTime?)req["EndDateProjected"] ?? p.EndDateProjected;

            HashSet<Guid> removed = new HashSet<Guid>();
            foreach (JToken d in req["Deleted"])
            {
                Guid id1 = Guid.Parse((string)d["ID1"]);
                if ((string)d["Type"] == "ditTask")
                {
                    foreach (Item t in Outline(p).Select(x => x.Item1).Where(t => t.Id == id1 || IsUnder(p, t, id1)).ToList())
                    {
                        p.Tasks.Remove(t);
                        p.Deleted.Add(new Gone { Id = t.Id, When = now });
                        removed.Add(t.Id);
                    }
                }
                else if (string.IsNullOrEmpty((string)d["ID2"]))
                {
                    foreach (Item t in p.Tasks) t.Assignments.RemoveAll(a => a.IndividualId == id1);
                }
                else
                {
                    Guid id2 = Guid.Parse((string)d["ID2"]);
                    foreach (Item t in p.Tasks.Where(t => t.Id == id1)) t.Assignments.RemoveAll(a => a.IndividualId == id2);
                }
            }

            JArray answer = new JArray();
            Dictionary<int, Guid> local = new Dictionary<int, Guid>();
            HashSet<Guid> sent = new HashSet<Guid>();
            HashSet<Guid> people = new HashSet<Guid>(((string)req["Resources"] ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(Guid.Parse));
            foreach (JToken s in req["Tasks"])
            {
                Guid id = (Guid)s["Id"];
                Item t = p.Tasks.FirstOrDefault(x => x.Id == id && id != Guid.Empty);
                if (t == null)
                {
                    t = new Item { Id = id == Guid.Empty ? Guid.NewGuid() : id };
                    p.Tasks.Add(t);
                }
                local[(int)s["LocalId"]] = t.Id;
                int parentLocal = (int)s["ParentLocalId"];
                t.ParentId = (Guid?)s["ParentId"] ?? (local.ContainsKey(parentLocal) ? local[parentLocal] : (Guid?)null);
                t.Name = (string)s["Name"];
                t.StartDateProjected = (DateTime?)s["StartDateProjected"];
                t.EndDateProjected = (DateTime?)s["EndDateProjected"];
                t.StartDateActual = (DateTime?)s["StartDateActual"];
                t.EndDateActual = (DateTime?)s["EndDateActual"];
                t.Milestone = (bool)s["Milestone"];
                t.Assignments = ((string)s["PeopleResponsible"] ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(e => e.Split('|')).Where(e => site.People.Any(x => x.Id.ToString() == e[0]))
                    .Select(e => new Work { IndividualId = Guid.Parse(e[0]), PlannedHours = double.Parse(e[2], CultureInfo.InvariantCulture), ManualHours = double.Parse(e[3], CultureInfo.InvariantCulture) }).ToList();
                t.Modified = now;
                // Move it to its place among its siblings.
                List<Item> siblings = p.Tasks.Where(x => x.ParentId == t.ParentId && x != t).OrderBy(x => x.Rank).ToList();
                siblings.Insert(Math.Max(0, Math.Min(siblings.Count, (int)s["RankOrder"] - 1)), t);
                for (int i = 0; i < siblings.Count; i++) siblings[i].Rank = i + 1;
                sent.Add(t.Id);
                answer.Add(new JObject { { "Action", "id" }, { "LocalId", s["LocalId"] }, { "Id", t.Id } });
            }
            foreach (Tuple<Item, int> x in Outline(p).Where(x => !sent.Contains(x.Item1.Id) && (last == null || x.Item1.Modified > last)))
            {
                JObject info = TaskInfo(site, x.Item1, x.Item2, x.Item1.Rank);
                info["Action"] = "update";
                answer.Add(info);
                foreach (Work a in x.Item1.Assignments) people.Add(a.IndividualId);
            }
            foreach (Gone g in p.Deleted.Where(g => last != null && g.When > last && !removed.Contains(g.Id)))
                answer.Add(new JObject { { "Action", "delete" }, { "Id", g.Id } });

            return new JObject
            {
                { "Project", JObject.FromObject(ProjectInfo(p)) },
                { "Tasks", answer },
                { "Resources", JArray.FromObject(site.People.Where(x => people.Contains(x.Id)).Select(Individual)) },
                { "LastSync", now }
            };
        }

        static bool IsUnder(Proj p, Item t, Guid ancestor)
        {
            for (Guid? parent = t.ParentId; parent.HasValue; parent = p.Tasks.Where(x => x.Id == parent.Value).Select(x => x.ParentId).FirstOrDefault())
                if (parent.Value == ancestor) return true;
            return false;
        }
    }
}
