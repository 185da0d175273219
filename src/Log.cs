/*
 * Appends timestamped lines to a log file in the user's local application data folder; IO and
 * permission errors drop the line silently.
 */
namespace CalreNex
{
    using System;
    using System.IO;

    internal static class Log
    {
        public static readonly string FileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CalreNex", "CalreNex.log");

        /// <summary>
        /// Appends a timestamped line to the add-in's log file.
        /// </summary>
        public static void LogToFile(string message)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FileName));
                // Local time to the second, two spaces, the message, then a newline.
                File.AppendAllText(FileName, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "  " + message + Environment.NewLine);
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
        }
    }
}
