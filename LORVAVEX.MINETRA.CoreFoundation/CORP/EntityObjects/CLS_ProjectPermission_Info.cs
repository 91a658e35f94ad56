namespace LORVAVEX.MINETRA.CoreFoundation.CORP.EntityObjects
{
    /// <summary>
    /// One row of dbProjectPermit: whether the user with these Iniciales may open a project.
    /// </summary>
    public class CLS_ProjectPermission_Info
    {
        public int Id { get; set; }
        public string Iniciales { get; set; }
        public string License { get; set; }
        public int Nivel { get; set; }
        public bool Permit { get; set; }
        public string ProjectKey { get; set; }
        public bool Replicated { get; set; }
    }
}
