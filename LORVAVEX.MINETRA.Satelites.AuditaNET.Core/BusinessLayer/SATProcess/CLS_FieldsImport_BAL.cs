namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess
{
    /// <summary>
    /// The equivalences of the local taxes (book FieldsImport, FieldsImport.csv) on the project's
    /// database, as AuditaNET's imports read them.
    /// </summary>
    public class CLS_FieldsImport_BAL : Guardata.Core.BusinessLayer.Importacion.CLS_FieldsImport_BAL
    {
        public CLS_FieldsImport_BAL() : base("")
        {
        }
    }
}
