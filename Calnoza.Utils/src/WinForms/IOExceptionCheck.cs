/*
 * Turns a failed file read or write into a logged error and a message box over the main form. Both
 * public methods only pass their verb to Report, which picks the reason from the exception's type.
 */
using System;
using System.IO;
using System.Security;
using System.Windows.Forms;

namespace Calnoza.WinForms {
    /// <summary>
    /// Tells the user why a file could not be read or written, in words that fit the error, and
    /// logs the error.
    /// </summary>
    public static class IOExceptionCheck {
        public static void CheckReadingException (Exception ex, string fileName) => Report (ex, fileName, "read");

        public static void CheckWritingException (Exception ex, string fileName) => Report (ex, fileName, "written");

        private static void Report (Exception ex, string fileName, string verb) {
            AppUtils.LogException (ex);
            string reason;
            // The order matters: the not-found and PathTooLong exceptions derive from IOException,
            // so they are tested before it. Any exception that is not an I/O or access error is
            // reported as a format problem.
            if (ex is FileNotFoundException || ex is DirectoryNotFoundException)
                reason = "The file or its folder does not exist.";
            else if (ex is UnauthorizedAccessException || ex is SecurityException)
                reason = "You do not have permission to use this file, or it is read-only.";
            else if (ex is PathTooLongException)
                reason = "The file's path is too long.";
            else if (ex is IOException)
                reason = "The file may be open in another program, or the disk is full or unavailable.";
            else
                reason = "The file is not in the expected format.";
            // The reason goes after the first line, and the exception's own text follows a blank
            // line.
            MessageBoxEnh.Show (AppUtils.MainForm, string.Format ("The file {0} could not be {1}.\n{2}\n\n{3}", fileName, verb, reason, ex.Message),
                "File error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
