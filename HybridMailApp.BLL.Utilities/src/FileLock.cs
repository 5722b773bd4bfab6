/*
 * Tests whether a file can be opened exclusively for reading, and warns the user in a message box
 * when it can't.
 */
using System.IO;
using System.Windows;

namespace HybridMailApp.BLL.Utilities
{
    public static class FileLock
    {
        public static bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                // FileShare.None fails while any other handle is open; FileNotFoundException also
                // derives from IOException, so a missing file is reported as locked too.
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (IOException)
            {
                MessageBox.Show("Error: File is in use within another program, please close any programs with the file and try again.");
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
            return false;
        }
    }
}
