using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// What the CFDI screens read of a month: its CFDI (with their fuel account statements and
    /// foreign currency operations when the project reports them), their taxes, and the monthly
    /// summary of the advanced search. The methods ending in 3_3 read Guardata's books, the others
    /// AuditaNET's.
    /// </summary>
    public partial class CLS_gMaestraBAL
    {
        private const string TodosLosOrigenes = "'Clientes','Proveedores','Recibos de Nómina'";

        /// <summary>
        /// The CFDI of the month (Mes as the book writes it) and origins given, read with the
        /// columns FieldName names.
        /// </summary>
        public virtual List<CLS_gMaestraInfo> GetEntityObjectsbyMesAño(string Mes, int Anio, bool IncludeXML, CLS_gMaestraInfo.FieldNames FieldName, string Origen = TodosLosOrigenes)
        {
            return gMaestraDAL.GetEntityObjectsbyMesAño(Mes, Anio, IncludeXML, FieldName, Origen);
        }

        /// <summary>
        /// Same, each CFDI with its fuel account statement and foreign currency operation.
        /// </summary>
        public virtual List<CLS_gMaestraInfo> GetEntityObjectsbyMesAño2(string Mes, int Anio, bool IncludeXML, CLS_gMaestraInfo.FieldNames FieldName, string Origen = TodosLosOrigenes)
        {
            List<CLS_gMaestraInfo> List = GetEntityObjectsbyMesAño(Mes, Anio, IncludeXML, FieldName, Origen);
            Dictionary<int, DataRow> Complementos = gMaestraDAL.GetComplementosCombustibleDivisas(Mes, Anio, Origen, IsSAT).Rows.Cast<DataRow>()
                .GroupBy(Row => System.Convert.ToInt32(Row["ID"])).ToDictionary(Group => Group.Key, Group => Group.First());
            foreach (CLS_gMaestraInfo Info in List)
            {
                DataRow Row;
                if (!Complementos.TryGetValue(Info.ID, out Row))
                    continue;
                Info.UUID_ECCombustible = Text(Row, "UUID_ECCombustible");
                Info.TipoOperacion_ECCombustible = Text(Row, "TipoOperacion_ECCombustible");
                Info.NumeroDeCuenta_ECCombustible = Text(Row, "NumeroDeCuenta_ECCombustible");
                Info.SubTotal_ECCombustible = Row["SubTotal_ECCombustible"] == System.DBNull.Value ? (double?)null : System.Convert.ToDouble(Row["SubTotal_ECCombustible"]);
                Info.Total_ECCombustible = Row["Total_ECCombustible"] == System.DBNull.Value ? (double?)null : System.Convert.ToDouble(Row["Total_ECCombustible"]);
                Info.TipoOperacion_Divisas = Text(Row, "TipoOperacion_Divisas");
            }
            return List;
        }

        /// <summary>
        /// The CFDI stamped between the two dates (both days included) of the origins given, read
        /// with the columns FieldName names.
        /// </summary>
        public virtual List<CLS_gMaestraInfo> GetEntityObjectsByFechas2(System.DateTime FechaInicial, System.DateTime FechaFinal, CLS_gMaestraInfo.FieldNames FieldName, string Origen = TodosLosOrigenes)
        {
            return gMaestraDAL.GetEntityObjectsbyFechas2(FechaInicial, FechaFinal, FieldName, Origen);
        }

        /// <summary>
        /// The total taxes (transferred, withheld, local) of each CFDI of AuditaNET stamped between
        /// the two dates that has any.
        /// </summary>
        public virtual DataTable GetTotalImpuestos(System.DateTime FechaInicial, System.DateTime FechaFinal)
        {
            return gMaestraDAL.GetTotalImpuestos(FechaInicial, FechaFinal);
        }

        /// <summary>
        /// The document of the CFDI with that UUID in the master book of the database given (the
        /// book's own when none); 0 when there is none.
        /// </summary>
        public virtual int GetEntityObjectByUUID(string UUID, string ConnectionString)
        {
            string Previous = gMaestraDAL.ConnectionString;
            if (!string.IsNullOrEmpty(ConnectionString))
                gMaestraDAL.ConnectionString = ConnectionString;
            try
            {
                CLS_gMaestraInfo Info = GetEntityObjectsByUUID(UUID);
                return Info == null ? 0 : Info.ID;
            }
            finally
            {
                gMaestraDAL.ConnectionString = Previous;
            }
        }

        public virtual DataTable GetFacturasAndImpuestosbyMesAño(string Mes, int Anio, string Origen)
        {
            return gMaestraDAL.GetFacturasAndImpuestos(Mes, Anio, Origen, true, false);
        }

        public virtual DataTable GetFacturasAndImpuestosbyMesAñoSum(string Mes, int Anio, string Origen)
        {
            return gMaestraDAL.GetFacturasAndImpuestos(Mes, Anio, Origen, true, true);
        }

        public virtual DataTable GetFacturasAndImpuestosLocalesbyMesAño(string Mes, int Anio, string Origen)
        {
            return gMaestraDAL.GetFacturasAndImpuestosLocales(Mes, Anio, Origen, true);
        }

        public virtual DataTable GetFacturasAndImpuestosbyMesAño3_3(string Mes, int Anio, string Origen)
        {
            return gMaestraDAL.GetFacturasAndImpuestos(Mes, Anio, Origen, false, false);
        }

        public virtual DataTable GetFacturasAndImpuestosbyMesAñoSum3_3(string Mes, int Anio, string Origen)
        {
            return gMaestraDAL.GetFacturasAndImpuestos(Mes, Anio, Origen, false, true);
        }

        public virtual DataTable GetFacturasAndImpuestosLocalesbyMesAño3_3(string Mes, int Anio, string Origen)
        {
            return gMaestraDAL.GetFacturasAndImpuestosLocales(Mes, Anio, Origen, false);
        }

        /// <summary>
        /// The monthly summary of the advanced search of AuditaNET's CFDI (filters by parameter
        /// name: @TIPOFECHA, @Anio, @Mes, @FHAINI, @FHAFIN, @Origen, @Tipo, @RFCEmisor...).
        /// </summary>
        public virtual DataTable GetResumenMensualBusquedaAvanzadaMejoradaSAT(Hashtable Parametros)
        {
            return gMaestraDAL.GetResumenMensualBusquedaAvanzada(Parametros, true);
        }

        /// <summary>
        /// Same, of Guardata's CFDI.
        /// </summary>
        public virtual DataTable GetResumenMensualBusquedaAvanzadaMejorada(Hashtable Parametros)
        {
            return gMaestraDAL.GetResumenMensualBusquedaAvanzada(Parametros, false);
        }

        /// <summary>
        /// Whether this is AuditaNET's master book (gMaestraSAT).
        /// </summary>
        private bool IsSAT
        {
            get { return gMaestraDAL.BookName != CLS_gMaestraDAL.m_BookName; }
        }

        private static string Text(DataRow Row, string Column)
        {
            return Row[Column] == System.DBNull.Value ? null : System.Convert.ToString(Row[Column]);
        }
    }
}
