/*
 * Data holder with Id, Code, Name and Description. FieldName maps each of them to a column key,
 * and Id maps to num_doc rather than to its own name.
 */
namespace SATProcessCore.EntityObjects
{
    public class CLS_ExceptionsDictionary_Info
    {
        public int Id { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public class FieldName
        {
            public const string Id = "num_doc";

            public const string Code = "Code";

            public const string Name = "Name";

            public const string Description = "Description";
        }
    }
}
