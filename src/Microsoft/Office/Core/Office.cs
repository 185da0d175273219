/*
 * Declares the Office command-bar COM interfaces, each bound by its Guid under ComImport so a COM
 * object from the host can be cast to it. CommandBars gives the ActiveMenuBar, whose Controls can
 * Add popups and buttons. A popup's own Controls hold its children, and a button reports clicks
 * through the delegate below.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    [Guid("55F88893-7708-11D1-ACEB-006008961DA5")]
    [ComImport]
    public interface CommandBars : IEnumerable
    {
        CommandBar ActiveMenuBar { get; }
    }

    [Guid("000C0304-0000-0000-C000-000000000046")]
    [ComImport]
    public interface CommandBar
    {
        string Name { get; }
        CommandBarControls Controls { get; }
    }

    [Guid("000C0306-0000-0000-C000-000000000046")]
    [ComImport]
    public interface CommandBarControls : IEnumerable
    {
        int Count { get; }
        /// <summary>
        /// Every argument is optional, and one left out is sent as Type.Missing so the host applies
        /// its default. Temporary set to true makes the control go away when the host closes.
        /// </summary>
        CommandBarControl Add([Optional] object Type, [Optional] object Id, [Optional] object Parameter, [Optional] object Before, [Optional] object Temporary);
    }

    [Guid("000C0308-0000-0000-C000-000000000046")]
    [ComImport]
    public interface CommandBarControl
    {
        string Caption { get; set; }
        string Tag { get; set; }
        string TooltipText { get; set; }
        bool BeginGroup { get; set; }
        bool Enabled { get; set; }
        bool Visible { get; set; }
    }

    [Guid("000C030A-0000-0000-C000-000000000046")]
    [ComImport]
    public interface CommandBarPopup : CommandBarControl
    {
        CommandBarControls Controls { get; }
    }

    [Guid("000C030E-0000-0000-C000-000000000046")]
    [ComImport]
    public interface CommandBarButton : CommandBarControl
    {
        MsoButtonStyle Style { get; set; }
        event _CommandBarButtonEvents_ClickEventHandler Click;
    }

    /// <summary>
    /// CancelDefault is by reference so a handler can set it to stop the control's built-in action.
    /// </summary>
    public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

    public enum MsoControlType
    {
        msoControlButton = 1,
        msoControlPopup = 10
    }

    public enum MsoButtonStyle
    {
        msoButtonAutomatic = 0,
        msoButtonIcon = 1,
        msoButtonCaption = 2,
        msoButtonIconAndCaption = 3
    }
}
