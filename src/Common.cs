/*
 * Static helpers for the add-in: releasing COM objects, checking guid text, reading and writing
 * ISO date text with an offset, testing for the summary task, and saving through MS Project.
 */
namespace CalreNex
{
    using System;
    using System.Globalization;
    using Microsoft.Office.Interop.MSProject;

    internal static class Common
    {
        /// <summary>
        /// Releases the COM objects that are no longer referenced.
        /// </summary>
        public static void GarbageCollection()
        {
            // WaitForPendingFinalizers lets the finalizers of the collected COM wrappers run
            // before the method returns.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Returns true when the text is a guid.
        /// </summary>
        public static bool CheckGuid(string text)
        {
            Guid g;
            // Null or empty text returns false before any parsing; TryParse accepts the usual guid
            // formats, with or without braces and hyphens.
            return !string.IsNullOrEmpty(text) && Guid.TryParse(text, out g);
        }

        public static bool IsProjectSummaryTask(Project thisProject, Task tsk)
        {
            return thisProject != null && tsk != null && tsk.UniqueID == thisProject.ProjectSummaryTask.UniqueID;
        }

        /// <summary>
        /// Saves the plan through MS Project.
        /// </summary>
        public static void SaveProjectFile(Project thisProject)
        {
            // FileSave acts on the active project, so this plan is activated first.
            thisProject.Activate();
            Globals.ThisAddIn.Application.FileSave();
        }

        public static string getISODateWithTimezone(DateTime d)
        {
            // Uses the invariant culture with the zzz offset; for example, 2:30 pm at UTC+2 ends
            // in T14:30:00+02:00, which TryDateTimeFromISOString reads back.
            return d.ToString("yyyy-MM-ddTHH:mm:sszzz", CultureInfo.InvariantCulture);
        }

        public static bool TryDateTimeFromISOString(string text, out DateTime d)
        {
            DateTimeOffset o;
            d = DateTime.MinValue;
            if (string.IsNullOrEmpty(text) || !DateTimeOffset.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out o)) return false;
            // The offset is applied and the result converted to the machine's local time.
            d = o.LocalDateTime;
            return true;
        }
    }
}
