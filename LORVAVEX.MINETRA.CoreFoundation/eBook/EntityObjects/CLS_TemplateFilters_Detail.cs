namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects
{
    /// <summary>
    /// One condition of a template filter: FieldName Operator VariableName (the variable takes DefValue unless
    /// the user gives another), joined to the next condition with Concatena ("Y" and, "O" or). SectionType says
    /// whether the field is of the header ("E") or of the detail ("D").
    /// </summary>
    public class CLS_TemplateFilters_Detail
    {
        public string VariableName { get; set; }
        public string Concatena { get; set; }
        public string FieldName { get; set; }
        public string FieldDescription { get; set; }
        public string FieldBookType { get; set; }
        public string SectionType { get; set; }
        public string Operator { get; set; }
        public string DefValue { get; set; }
    }
}
