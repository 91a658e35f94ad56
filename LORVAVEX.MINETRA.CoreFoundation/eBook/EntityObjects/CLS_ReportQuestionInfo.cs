namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects
{
    /// <summary>
    /// A filter of a report: the parameter it fills (FilterName, with its @), the prompt shown to
    /// the user, its type (TEXTO, NUMERO, FECHA), how it compares, whether it is required, its
    /// default and the help (list of values) it offers.
    /// </summary>
    public class CLS_ReportQuestionInfo
    {
        public string FilterName { get; set; }
        public string FilterPrompt { get; set; }
        public string FieldType { get; set; }
        public string CompareOperator { get; set; }
        public bool Obligatorio { get; set; }
        public string DefaultValue { get; set; }
        public int HelpId { get; set; }
    }
}
