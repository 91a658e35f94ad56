namespace ReaderCFDI.Entity
{
    /// <summary>
    /// A CFDI file found in a folder and the UUID its stamp carries.
    /// </summary>
    public class FileDetail
    {
        public string FileName { get; set; }
        public string FullName { get; set; }
        public string InternalUUID { get; set; }

        public FileDetail(string FileName, string FullName, string InternalUUID)
        {
            this.FileName = FileName;
            this.FullName = FullName;
            this.InternalUUID = InternalUUID ?? string.Empty;
        }
    }
}
