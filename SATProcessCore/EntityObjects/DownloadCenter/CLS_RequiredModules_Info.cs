/*
 * Links a module name to a document key under an integer id; FieldName gives string keys, with
 * num_doc for Id.
 */
namespace SATProcessCore.EntityObjects.DownloadCenter
{
    public class CLS_RequiredModules_Info
    {
        public int Id { get; set; }

        public string ModuleName { get; set; }

        public string DocumentKey { get; set; }

        public class FieldName
        {
            public const string Id = "num_doc";
            public const string ModuleName = "ModuleName";
            public const string DocumentKey = "DocumentKey";
        }
    }
}
