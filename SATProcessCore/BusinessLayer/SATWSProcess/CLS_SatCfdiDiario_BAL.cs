using System;
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using SATProcessCore.DataLayer.SATWSProcess;
using SATProcessCore.EntityObjects.SATWSProcess;

namespace SATProcessCore.BusinessLayer.SATWSProcess
{
    /// <summary>
    /// Business object of SAT's daily invoice counts (book SAT_CFDI_Diario): one row per day and
    /// type, kept up to date.
    /// </summary>
    public class CLS_SatCfdiDiario_BAL
    {
        private readonly CLS_SatCfdiDiario_DAL SatCfdiDiarioDAL;

        public string ConnectionString
        {
            get { return SatCfdiDiarioDAL.ConnectionString; }
            set { SatCfdiDiarioDAL.ConnectionString = value; }
        }

        public CLS_SatCfdiDiario_BAL(string ConnectionString = "")
        {
            SatCfdiDiarioDAL = new CLS_SatCfdiDiario_DAL(ConnectionString);
        }

        /// <summary>
        /// Writes the day: over the row already kept for its date and type when there is one
        /// (whatever Id it carries), as a new row otherwise. Returns the row's Id.
        /// </summary>
        public int Save(CLS_SatCfdiDiarioInfo DiarioInfo)
        {
            if (DiarioInfo == null) return 0;
            int Id = DiarioInfo.Id > 0 ? DiarioInfo.Id : SatCfdiDiarioDAL.GetIdCFDIDiario(DiarioInfo);
            if (Id > 0)
            {
                DiarioInfo.Id = Id;
                return SatCfdiDiarioDAL.Update(DiarioInfo) > 0 ? Id : 0;
            }
            DiarioInfo.Id = SatCfdiDiarioDAL.Insert(DiarioInfo);
            return DiarioInfo.Id;
        }

        public CLS_SatCfdiDiarioInfo GetDaily(DateTime Date, int InvoiceType)
        {
            return SatCfdiDiarioDAL.GetDaily(Date, InvoiceType);
        }

        public List<CLS_SatCfdiDiarioInfo> GetEntityObjectByRank(DateTime InitialDate, DateTime FinalDate)
        {
            return SatCfdiDiarioDAL.GetEntityObjectByRank(InitialDate, FinalDate);
        }

        public List<CLS_SatCfdiDiarioInfo> GetEntityObjectByRankType(DateTime InitialDate, DateTime FinalDate, int Tipo)
        {
            return SatCfdiDiarioDAL.GetEntityObjectByRankType(InitialDate, FinalDate, Tipo);
        }

        public List<CLS_SatCfdiDiarioInfo> GetEntityObjectByRankMultiEmpresa(DateTime InitialDate, DateTime FinalDate, string ConeccionSucursales)
        {
            return SatCfdiDiarioDAL.GetEntityObjectByRankMultiEmpresa(InitialDate, FinalDate, ConeccionSucursales);
        }

        public List<CLS_SatCfdiDiarioInfo> GetEntityObjectByRankandProject(DateTime InitialDate, DateTime FinalDate, string BuilderConnection)
        {
            return SatCfdiDiarioDAL.GetEntityObjectByRankandproject(InitialDate, FinalDate, BuilderConnection);
        }

        /// <summary>
        /// One entry per calendar day from the initial date's day to the final date's day (both
        /// included), each dated at 00:00; empty when the final day is before the initial one.
        /// </summary>
        public static List<CLS_SatCfdiDiarioInfo> GetDaysFromRank(DateTime InitialDate, DateTime FinalDate)
        {
            List<CLS_SatCfdiDiarioInfo> Days = new List<CLS_SatCfdiDiarioInfo>();
            for (DateTime Day = InitialDate.Date; Day <= FinalDate.Date; Day = Day.AddDays(1))
                Days.Add(new CLS_SatCfdiDiarioInfo { Fecha = Day });
            return Days;
        }

        /// <summary>
        /// The first year with a day recorded; 0 when none is.
        /// </summary>
        public int GetMinYear()
        {
            return SatCfdiDiarioDAL.GetMinYear();
        }

        /// <summary>
        /// Its numbers are whole (the readers parse them as int and enum values): FLOAT columns
        /// (length 0), which give them without decimals.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, CLS_SatCfdiDiario_DAL.BookName, "1.0.0.0",
                "Fecha|Fecha|FECHA", "TipoComprobante|Tipo Comprobante|NUMERO|0", "Cantidad|Cantidad|NUMERO|0", "MasQuinientos|Más de quinientos|SINO",
                "Estatus|Estatus|NUMERO|0", "IdSolicitud|Id Solicitud|NUMERO|0", "VerificadoCon|Verificado Con|NUMERO|0");
        }
    }
}
