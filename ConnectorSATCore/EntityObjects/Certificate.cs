using ConnectorSATCore.EntityObjects.Interfaces;

using System.IO;

namespace ConnectorSATCore.EntityObjects
{
    /// <summary>
    /// A FIEL PFX file: Name is its path as given, FullName the full path.
    /// </summary>
    public class Certificate : ICertificate
    {
        public Certificate()
        {
        }

        public Certificate(string FileName, string Password)
        {
            this.Name = FileName;
            this.Password = Password;
        }

        public string Name { get; set; }
        public string FullName => Path.GetFullPath(Name);
        public string Password { get; set; }
        /// <summary>
        /// When the certificate stops being valid; DateTime.MaxValue when not known.
        /// </summary>
        public System.DateTime NotAfter { get; set; } = System.DateTime.MaxValue;
    }
}
