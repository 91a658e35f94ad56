using System;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using SATProcessCore.DataLayer.SATWSProcess;
using SATProcessCore.EntityObjects.SATWSProcess;

namespace SATProcessCore.BusinessLayer.SATWSProcess
{
    /// <summary>
    /// The checks (repasos) of the projects' periods.
    /// </summary>
    public class CLS_Repaso_BAL
    {
        private readonly CLS_Repaso_DAL RepasoDAL;

        public CLS_Repaso_BAL(string ConnectionString = "")
        {
            RepasoDAL = new CLS_Repaso_DAL(ConnectionString);
        }

        public CLS_Repaso_Info GetEntityObject(int Id)
        {
            return RepasoDAL.GetEntityObject(Id);
        }

        /// <summary>
        /// The check of that period, kind and project; null when there is none.
        /// </summary>
        public CLS_Repaso_Info GetEntityObjectByDatesTypeAndProjectID(DateTime FechaInicial, DateTime FechaFinal, CLS_Repaso_Info.Tipo_Repaso TipoRepaso, int ProjectId)
        {
            return RepasoDAL.GetEntityObjectByDatesTypeAndProjectID(FechaInicial, FechaFinal, TipoRepaso, ProjectId);
        }

        /// <summary>
        /// Inserts a new check (ID 0) or updates it; returns its ID.
        /// </summary>
        public int Save(CLS_Repaso_Info Info)
        {
            if (Info == null) return 0;
            if (Info.ID == 0) return Info.ID = RepasoDAL.Insert(Info);
            return RepasoDAL.Update(Info) > 0 ? Info.ID : 0;
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, CLS_Repaso_DAL.BookName, "1.0.0.0",
                "IdInterno|Id Interno|TEXTO", "Fecha|Fecha|FECHA", "FechaInicial|Fecha Inicial|FECHA", "FechaFinal|Fecha Final|FECHA",
                "EstatusSolicitud|Estatus|NUMERO", "ModoEnvio|Modo de envío|NUMERO", "TipoCFDI|Tipo CFDI|NUMERO", "TipoRepaso|Tipo de repaso|NUMERO",
                "IDProyecto|Proyecto|NUMERO");
        }
    }
}
