using System;
using System.Data;
using System.Globalization;
using System.Linq;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess.Importacion
{
    /// <summary>
    /// Carga comprobantes CFDI (3.2 y 3.3) en un DataSet con una tabla por book de AuditaNET: gMaestra con un
    /// renglon por comprobante y las tablas de sus complementos (pagos, comercio exterior, addenda de orden de
    /// compra y estado de cuenta de combustibles). Las llaves de cada tabla son consecutivas (CVE_ENC/NUM_DOC).
    /// </summary>
    public partial class CLS_LoaderDataSet
    {
        private readonly DataSet data;

        /// <summary>
        /// Tablas cargadas
        /// </summary>
        public DataSet Data
        {
            get { return data; }
        }

        public CLS_LoaderDataSet()
        {
            data = CLS_SchemaTables.StructureGenericDataset();
            data.Locale = CultureInfo.InvariantCulture;
        }

        /// <summary>
        /// Da de alta en gMaestra un documento derivado del comprobante UUIDPadre (p. ej. cada pago despues del primero
        /// de un complemento de pagos): toma los datos del padre, con el UUID, importes y fechas dados. IdMaestra e
        /// IdComprobante regresan con el NUM_DOC del nuevo renglon.
        /// </summary>
        private void InsertGenericDOC(ref int IdMaestra, ref int IdComprobante, string UUIDPadre, string UUID, bool Cancelado,
                                      decimal SubTotal, decimal Iva, decimal Total, string Serie, string Folio, bool EsPago,
                                      DateTime FechaPago, decimal MontoPago, string Version, string RFCEmisor, string RFCReceptor)
        {
            DataTable gMaestra = data.Tables["gMaestra"];
            DataRow Padre = gMaestra.Rows.Cast<DataRow>().FirstOrDefault(r => r["UUID"].ToString() == UUIDPadre);
            if (Padre == null)
            {
                throw new Exception(string.Format("No existe el comprobante {0} en gMaestra", UUIDPadre));
            }

            DataRow row = gMaestra.NewRow();
            row.ItemArray = Padre.ItemArray;
            int NumDoc = gMaestra.Rows.Count + 1;
            SetControlFields(row, NumDoc);

            row["UUID"] = UUID;
            row["UUIDRelacionado"] = UUIDPadre;
            row["Cancelado"] = Cancelado;
            row["SubTotal"] = SubTotal;
            row["Iva"] = Iva;
            row["Total"] = Total;
            row["Serie"] = Serie;
            row["Folio"] = Folio;
            row["Version"] = Version;
            if (EsPago)
            {
                row["TipoComprobante"] = GetTipoComprobante("P");
            }
            row["FechaPago"] = FechaPago;
            row["MontoPago"] = MontoPago;
            row["Mes"] = GetMonthName(FechaPago);
            row["Año"] = FechaPago.Year;
            if (!string.IsNullOrEmpty(RFCEmisor)) row["RFCEmisor"] = RFCEmisor;
            if (!string.IsNullOrEmpty(RFCReceptor)) row["RFCReceptor"] = RFCReceptor;
            row["ComprobanteId"] = NumDoc;
            gMaestra.Rows.Add(row);

            IdMaestra = NumDoc;
            IdComprobante = NumDoc;
        }

        private void SetControlFields(DataRow row, int Id)
        {
            row["CVE_ENC"] = Id;
            row["CVE_BLOQ"] = DBNull.Value;
            row["NUM_DOC"] = Id;
            row["FHA_ALTA"] = DateTime.Now;
            row["FHA_CAMBIO"] = DBNull.Value;
            row["USUARIO"] = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login;
            row["ULTIMOUSR"] = DBNull.Value;
            row["ACTUALIZADO"] = DBNull.Value;
            row["NUMDOCPADRE"] = 0;
            row["BLQPADRE"] = 0;
            row["CONT_ENC"] = 1;
        }
    }
}
