using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.EntityObjects.SATWSProcess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace SATProcessCore.DataLayer.SATWSProcess
{
    /// <summary>
    /// The checks (repasos) of the projects' periods (book ConciliarRepasoWS of the central database).
    /// </summary>
    public class CLS_Repaso_DAL
    {
        public const string BookName = "ConciliarRepasoWS";

        public string ConnectionString { get; set; }
        /// <summary>
        /// Reads use HeaderTableName, but Insert and Update always write to BookName.
        /// </summary>
        public string HeaderTableName = BookName;

        public CLS_Repaso_DAL(string ConnectionString = "")
        {
            // A null, empty or whitespace string falls back to the system connection string.
            this.ConnectionString = string.IsNullOrWhiteSpace(ConnectionString) ? CONFIG.SystemConnectionString : ConnectionString;
        }

        public CLS_Repaso_Info GetEntityObject(int Id)
        {
            // Find adds NUM_DOC > 0, so an Id of 0 or less always gives null.
            List<CLS_Repaso_Info> Found = Find("NUM_DOC = @Id", new SqlParameter("@Id", Id));
            return Found.Count == 0 ? null : Found[0];
        }

        /// <summary>
        /// The latest live check of that exact period, kind and project; null when there is none.
        /// </summary>
        public CLS_Repaso_Info GetEntityObjectByDatesTypeAndProjectID(DateTime FechaInicial, DateTime FechaFinal, CLS_Repaso_Info.Tipo_Repaso TipoRepaso, int ProjectId)
        {
            // Both dates are compared exactly, time included. A stored period with a time part
            // does not match a midnight DateTime. Find sorts by NUM_DOC descending, so Found[0] is
            // the latest.
            List<CLS_Repaso_Info> Found = Find(
                CLS_Repaso_Info.FieldNames.FechaInicial + " = @FechaInicial AND " + CLS_Repaso_Info.FieldNames.FechaFinal + " = @FechaFinal AND " +
                CLS_Repaso_Info.FieldNames.TipoRepaso + " = @TipoRepaso AND " + CLS_Repaso_Info.FieldNames.IDProyecto + " = @ProjectId",
                new SqlParameter("@FechaInicial", FechaInicial), new SqlParameter("@FechaFinal", FechaFinal),
                new SqlParameter("@TipoRepaso", (int)TipoRepaso), new SqlParameter("@ProjectId", ProjectId));
            return Found.Count == 0 ? null : Found[0];
        }

        public int Insert(CLS_Repaso_Info Info)
        {
            return Functions.InsertinBook(BookName, GetFields(Info), null, ConnectionString);
        }

        public int Update(CLS_Repaso_Info Info)
        {
            return Functions.UpdateinBook(BookName, GetFields(Info), null, Info.ID, ConnectionString);
        }

        /// <summary>
        /// Where is pasted into the statement as it stands, so callers pass only column names and
        /// placeholders. The values travel in Parameters. Rows come with the highest NUM_DOC first.
        /// </summary>
        private List<CLS_Repaso_Info> Find(string Where, params SqlParameter[] Parameters)
        {
            DataTable dt = SqlHelper.ExecuteDatatableWithParameters(
                string.Format("SELECT * FROM [{0}] WHERE NUM_DOC > 0 AND {1} ORDER BY NUM_DOC DESC", HeaderTableName, Where),
                ConnectionString, Parameters);
            List<CLS_Repaso_Info> List = new List<CLS_Repaso_Info>();
            foreach (DataRow Row in dt.Rows) List.Add(GetEntityObject(Row));
            return List;
        }

        private static List<CLS_FieldValues> GetFields(CLS_Repaso_Info Info)
        {
            return new List<CLS_FieldValues>
            {
                new CLS_FieldValues(CLS_Repaso_Info.FieldNames.IdInterno, Info.IdInterno ?? string.Empty, ModEnums.FieldType.Text),
                new CLS_FieldValues(CLS_Repaso_Info.FieldNames.Fecha, Info.Fecha.ToString(), ModEnums.FieldType.Date),
                new CLS_FieldValues(CLS_Repaso_Info.FieldNames.FechaInicial, Info.FechaInicial.ToString(), ModEnums.FieldType.Date),
                new CLS_FieldValues(CLS_Repaso_Info.FieldNames.FechaFinal, Info.FechaFinal.ToString(), ModEnums.FieldType.Date),
                new CLS_FieldValues(CLS_Repaso_Info.FieldNames.EstatusSolicitud, ((int)Info.EstatusSolicitud).ToString(), ModEnums.FieldType.Double),
                new CLS_FieldValues(CLS_Repaso_Info.FieldNames.ModoEnvio, ((int)Info.ModoEnvio).ToString(), ModEnums.FieldType.Double),
                new CLS_FieldValues(CLS_Repaso_Info.FieldNames.TipoCFDI, ((int)Info.TipoCFDI).ToString(), ModEnums.FieldType.Double),
                new CLS_FieldValues(CLS_Repaso_Info.FieldNames.TipoRepaso, ((int)Info.TipoRepaso).ToString(), ModEnums.FieldType.Double),
                new CLS_FieldValues(CLS_Repaso_Info.FieldNames.IDProyecto, Info.IDProyecto.ToString(), ModEnums.FieldType.Double)
            };
        }

        private static CLS_Repaso_Info GetEntityObject(DataRow Row)
        {
            CLS_Repaso_Info Info = new CLS_Repaso_Info();
            // A null NUM_DOC throws InvalidCastException; every other null column keeps the
            // property's default.
            Info.ID = Convert.ToInt32(Row[CLS_Repaso_Info.FieldNames.ID]);
            Info.IdInterno = Row[CLS_Repaso_Info.FieldNames.IdInterno] == DBNull.Value ? string.Empty : Row[CLS_Repaso_Info.FieldNames.IdInterno].ToString();
            if (Row[CLS_Repaso_Info.FieldNames.Fecha] != DBNull.Value) Info.Fecha = Convert.ToDateTime(Row[CLS_Repaso_Info.FieldNames.Fecha]);
            if (Row[CLS_Repaso_Info.FieldNames.FechaInicial] != DBNull.Value) Info.FechaInicial = Convert.ToDateTime(Row[CLS_Repaso_Info.FieldNames.FechaInicial]);
            if (Row[CLS_Repaso_Info.FieldNames.FechaFinal] != DBNull.Value) Info.FechaFinal = Convert.ToDateTime(Row[CLS_Repaso_Info.FieldNames.FechaFinal]);
            // Casting an int to an enum does not validate it. A number with no member yields an
            // unnamed enum value instead of failing.
            if (Row[CLS_Repaso_Info.FieldNames.EstatusSolicitud] != DBNull.Value) Info.EstatusSolicitud = (CLS_Repaso_Info.Estatus_Solicitud)Convert.ToInt32(Row[CLS_Repaso_Info.FieldNames.EstatusSolicitud]);
            if (Row[CLS_Repaso_Info.FieldNames.ModoEnvio] != DBNull.Value) Info.ModoEnvio = (CLS_Repaso_Info.Modo_Envio)Convert.ToInt32(Row[CLS_Repaso_Info.FieldNames.ModoEnvio]);
            if (Row[CLS_Repaso_Info.FieldNames.TipoCFDI] != DBNull.Value) Info.TipoCFDI = (CLS_Repaso_Info.Tipo_Comprobante)Convert.ToInt32(Row[CLS_Repaso_Info.FieldNames.TipoCFDI]);
            if (Row[CLS_Repaso_Info.FieldNames.TipoRepaso] != DBNull.Value) Info.TipoRepaso = (CLS_Repaso_Info.Tipo_Repaso)Convert.ToInt32(Row[CLS_Repaso_Info.FieldNames.TipoRepaso]);
            if (Row[CLS_Repaso_Info.FieldNames.IDProyecto] != DBNull.Value) Info.IDProyecto = Convert.ToInt32(Row[CLS_Repaso_Info.FieldNames.IDProyecto]);
            return Info;
        }
    }
}
