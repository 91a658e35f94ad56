using System.IO;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.Helpers
{
    /// <summary>
    /// Files the imported CFDI into folders (processed, with errors...).
    /// </summary>
    public static class OrganizeFiles
    {
        /// <summary>
        /// Copies the file into Directory (created when missing) as FileName; returns the copy's
        /// path. An existing copy is replaced only with Overwrite.
        /// </summary>
        public static string CopyToDirectory(string SourceFile, string Directory, string FileName, bool Overwrite)
        {
            System.IO.Directory.CreateDirectory(Directory);
            string target = Path.Combine(Directory, FileName);
            File.Copy(SourceFile, target, Overwrite);
            return target;
        }
    }
}
