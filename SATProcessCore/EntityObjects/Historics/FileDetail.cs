/*
 * Names a file by its short and full name plus an InternalUUID; the parameterless constructor
 * leaves all three null.
 */
namespace SATProcessCore.EntityObjects.Historics
{
    public class FileDetail
    {
        public string FileName { get; set; }
        public string FullName { get; set; }
        public string InternalUUID { get; set; }
        public FileDetail()
        {

        }
        public FileDetail(string fileName, string fullName, string internalUUID)
        {
            FileName = fileName;
            FullName = fullName;
            InternalUUID = internalUUID;
        }
    }
}
