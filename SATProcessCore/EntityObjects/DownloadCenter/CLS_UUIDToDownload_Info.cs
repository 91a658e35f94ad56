/*
 * Records one UUID string and a downloaded flag under an integer template-field reference; the
 * FieldNames keys use NUM_DOC for Id and repeat the property names otherwise.
 */
namespace SATProcessCore.EntityObjects.DownloadCenter
{
    public class CLS_UUIDToDownload_Info
    {
        public int Id { get; set; }

        public int DownloadCenterTemplateFieldId { get; set; }

        public string UUID { get; set; }

        public bool IsDownloaded { get; set; }

        public class FieldNames
        {
            public const string Id = "NUM_DOC";
            public const string DownloadCenterTemplateFieldId = "DownloadCenterTemplateFieldId";
            public const string UUID = "UUID";
            public const string IsDownloaded = "IsDownloaded";
        }
    }
}
