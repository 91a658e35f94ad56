namespace SATProcessCore.EntityObjects.Procesos
{
    /// <summary>
    /// A suite process as ServerZero knows it: its id, module and name, whether it runs on its own,
    /// reports to ServerZero (and where) or shows a form.
    /// </summary>
    public class CLS_LorvavexProcess_Info
    {
        public int Id { get; set; }
        public string PROCESSID { get; set; }
        public string MODULE { get; set; }
        public string NAME { get; set; }
        public string DESCRIPTION { get; set; }
        public bool ISAUTO { get; set; }
        public bool SERVER0 { get; set; }
        public bool FORM { get; set; }
        public string SERVER0IP { get; set; }
        public int SERVER0PORT { get; set; }
    }
}
