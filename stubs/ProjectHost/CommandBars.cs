// Stand-in for Office's command bars in Microsoft Project: the menu bar that an add-in adds its
// popup and buttons to. MainForm shows them as menus; a click runs Execute.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Office = Microsoft.Office.Core;

namespace ProjectHost
{
    public class HostCommandBars : Office.CommandBars
    {
        readonly HostCommandBar menuBar = new HostCommandBar("Menu Bar");
        public Office.CommandBar ActiveMenuBar { get { return menuBar; } }
        public IEnumerator GetEnumerator() { return new[] { menuBar }.GetEnumerator(); }
    }

    public class HostCommandBar : Office.CommandBar
    {
        public HostCommandBar(string name) { Name = name; Controls = new HostControls(); }
        public string Name { get; private set; }
        public Office.CommandBarControls Controls { get; private set; }
    }

    public class HostControls : Office.CommandBarControls
    {
        public readonly List<HostControl> Items = new List<HostControl>();
        public int Count { get { return Items.Count; } }

        public Office.CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
        {
            HostControl c = (Office.MsoControlType)Type == Office.MsoControlType.msoControlPopup ? (HostControl)new HostPopup() : new HostButton();
            Items.Add(c);
            return c;
        }

        public IEnumerator GetEnumerator() { return Items.ToList().GetEnumerator(); }
    }

    public abstract class HostControl : Office.CommandBarControl
    {
        protected HostControl() { Enabled = true; Visible = true; }
        public string Caption { get; set; }
        public string Tag { get; set; }
        public string TooltipText { get; set; }
        public bool BeginGroup { get; set; }
        public bool Enabled { get; set; }
        public bool Visible { get; set; }
    }

    public class HostPopup : HostControl, Office.CommandBarPopup
    {
        public HostPopup() { Controls = new HostControls(); }
        public Office.CommandBarControls Controls { get; private set; }
    }

    public class HostButton : HostControl, Office.CommandBarButton
    {
        public Office.MsoButtonStyle Style { get; set; }
        public event Office._CommandBarButtonEvents_ClickEventHandler Click;

        /// <summary>Clicks the button.</summary>
        public void Execute()
        {
            bool cancel = false;
            if (Click != null) Click(this, ref cancel);
        }
    }
}
