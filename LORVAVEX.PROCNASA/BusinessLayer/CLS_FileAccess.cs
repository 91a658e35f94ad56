using System;
using System.IO;

namespace LORVAVEX.PROCNASA.BusinessLayer
{
    /// <summary>
    /// Writes files to disk for the programs.
    /// </summary>
    public class CLS_FileAccess
    {
        /// <summary>
        /// Writes the bytes to the file, replacing it and creating its folder when missing; false
        /// when there is nothing to write.
        /// </summary>
        public static bool WriteFile(string FileName, byte[] Data)
        {
            if (string.IsNullOrWhiteSpace(FileName) || Data == null)
            {
                return false;
            }
            string folder = Path.GetDirectoryName(Path.GetFullPath(FileName));
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            File.WriteAllBytes(FileName, Data);
            return true;
        }

        /// <summary>
        /// Writes the text to the file (UTF-8), as WriteFile does; false when there is nothing to
        /// write.
        /// </summary>
        public static bool WriteTextFile(string FileName, string Text)
        {
            return Text != null && WriteFile(FileName, System.Text.Encoding.UTF8.GetBytes(Text));
        }

        /// <summary>
        /// The file's bytes; null when it does not exist.
        /// </summary>
        public static byte[] GetFileAsByteArray(string FileName)
        {
            return string.IsNullOrWhiteSpace(FileName) || !File.Exists(FileName) ? null : File.ReadAllBytes(FileName);
        }

        /// <summary>
        /// Asks the user for files to open; the chosen paths, or null when the dialog is
        /// cancelled.
        /// </summary>
        public static string[] PerformOpenFileDialog(string Title, string Filter, string DefaultExt, bool Multiselect)
        {
            using (System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog())
            {
                dialog.Title = Title;
                dialog.Filter = Filter;
                dialog.DefaultExt = DefaultExt;
                dialog.Multiselect = Multiselect;
                return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? dialog.FileNames : null;
            }
        }
    }
}
