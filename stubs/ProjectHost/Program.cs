// The Project stand-in's program: opens a plan (or a new one), loads the add-in as the VSTO runtime
// would and shows the window. Usage: ProjectHost.exe [plan file] [add-in assembly]
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Tools;

namespace ProjectHost
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            HostApplication app = new HostApplication();
            if (args.Length > 0) app.Open(args[0]);
            else app.NewProject();
            string addInPath = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CalreNex.dll");
            AddInBase addIn = AddInBase.Start(Assembly.LoadFrom(addInPath), app);
            Application.Run(new MainForm(app, addIn));
        }
    }
}
