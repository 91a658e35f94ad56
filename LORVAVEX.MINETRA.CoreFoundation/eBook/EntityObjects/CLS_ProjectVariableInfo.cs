namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects
{
    /// <summary>
    /// A variable of the project (dbProjectVariables), kept per program and section under a key, with its
    /// number value.
    /// </summary>
    public class CLS_ProjectVariableInfo
    {
        public int Id { get; set; }
        public string ProgramName { get; set; }
        public string SectionName { get; set; }
        public string ClaveValue { get; set; }
        public string VariableName { get; set; }
        public decimal NumeroValue { get; set; }
    }
}
