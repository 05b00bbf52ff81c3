using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace Calnoza.Utils.IO {
    /// <summary>
    /// Reports a failed file read or write to the user and to the log, naming the file and the
    /// likely cause. The exception is not rethrown.
    /// </summary>
    public static class IOExceptionCheck {
        public static void CheckReadingException (Exception ex, string fileName) => Report ("read", ex, fileName);

        public static void CheckWritingException (Exception ex, string fileName) => Report ("write", ex, fileName);

        private static void Report (string action, Exception ex, string fileName) {
            string cause;
            if (ex is FileNotFoundException || ex is DirectoryNotFoundException)
                cause = "The file or its folder does not exist.";
            else if (ex is UnauthorizedAccessException)
                cause = "You do not have permission to use this file.";
            else if (ex is PathTooLongException)
                cause = "The file name is too long.";
            else if (ex is IOException)
                cause = "The file is in use by another program or the disk cannot be used.";
            else if (ex is XmlException || ex is InvldXSerialXmlException || ex is DocRootNotFoundException)
                cause = "The file is not in the expected format.";
            else
                cause = ex.Message;
            string message = string.Format ("Unable to {0} the file {1}.{2}{3}", action, fileName, Environment.NewLine, cause);
            LogFile.Add (LogLevel.ERROR, message + Environment.NewLine + ex);
            MessageBox.Show (message, "File error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
