namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.InternalBooks
{
    /// <summary>
    /// A process button of the eBook database (dbbuttons): what a program offers in a section of
    /// its screens (found by program, section and prompt), and what it starts (an executable with
    /// its parameters, &amp;USR and &amp;PASS standing for the user's).
    /// </summary>
    public class CLS_ButtonInfo
    {
        public enum eProgramName
        {
            AuditaNET
        }

        public enum eSectionProgramName
        {
            SecAuditaNET
        }

        public enum eType
        {
            Ejecutable
        }

        public int Id { get; set; }
        public string ProgramName { get; set; }
        public string ProgramSectionName { get; set; }
        public string Prompt { get; set; }
        public string Description { get; set; }
        public eType ProcessType { get; set; }
        public string ExeFullPath { get; set; }
        public string ExeParameters { get; set; }
    }
}
