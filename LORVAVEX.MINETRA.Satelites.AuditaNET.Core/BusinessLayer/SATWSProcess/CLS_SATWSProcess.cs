namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess
{
    /// <summary>
    /// The SAT mass-download (WS) screens as the programs open them.
    /// </summary>
    public class CLS_SATWSProcess
    {
        /// <summary>
        /// The caption and tag of a screen of the project: its title and the project, so that the
        /// screens of two projects open at once can be told apart.
        /// </summary>
        public string CreateTagForm(string Title, string Project)
        {
            return string.Format("{0} - {1}", Title, Project);
        }
    }
}
