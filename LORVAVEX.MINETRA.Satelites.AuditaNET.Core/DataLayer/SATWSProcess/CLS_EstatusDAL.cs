using System;
using System.Collections.Generic;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.EntityObjects;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATWSProcess
{
    /// <summary>
    /// Lecturas de los catálogos de estatus: los códigos de respuesta del SAT y los internos del
    /// proceso, con su mensaje (book Codigo_De_Errores).
    /// </summary>
    public class CLS_EstatusDAL
    {
        public const string BookName = "Estatus";
        public const string ErrorCodesBookName = "Codigo_De_Errores";
        public string ConnectionString { get; set; }

        public CLS_EstatusDAL(string ConnectionString = "")
        {
            this.ConnectionString = string.IsNullOrWhiteSpace(ConnectionString) ? CONFIG.SystemConnectionString : ConnectionString;
        }

        /// <summary>
        /// Código (como texto, sin decimales) y su mensaje, de los registros vigentes del catálogo.
        /// </summary>
        public Dictionary<string, string> GetDiccionarioCodigos()
        {
            string tableName = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(ErrorCodesBookName);
            if (string.IsNullOrWhiteSpace(tableName)) throw new Exception(string.Format("No encontré la tabla de encabezado del book [{0}].", ErrorCodesBookName));
            DataTable table = SqlHelper.ExecuteDatatable(string.Format("SELECT {0}, {1} FROM [{2}] WHERE NUM_DOC > 0", CLS_Codigo_De_ErroresInfo.FieldNames.Codigo, CLS_Codigo_De_ErroresInfo.FieldNames.Mensaje, tableName), ConnectionString);
            Dictionary<string, string> codigos = new Dictionary<string, string>();
            foreach (DataRow row in table.Rows)
            {
                if (row[0] == DBNull.Value) continue;
                codigos[Convert.ToInt64(row[0]).ToString()] = row[1] == DBNull.Value ? string.Empty : row[1].ToString();
            }
            return codigos;
        }
    }
}
