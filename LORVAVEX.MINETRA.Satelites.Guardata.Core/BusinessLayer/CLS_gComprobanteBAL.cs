using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The invoices (header and lines) of the CFDI of the master book.
    /// </summary>
    public class CLS_gComprobanteBAL
    {
        private readonly CLS_gComprobanteDAL ComprobanteDAL = new CLS_gComprobanteDAL();

        public string ConnectionString
        {
            get { return ComprobanteDAL.ConnectionString; }
            set { ComprobanteDAL.ConnectionString = value; }
        }

        /// <summary>
        /// Adds the invoice with its lines; returns the header's NUM_DOC.
        /// </summary>
        public int Save(CLS_gComprobanteInfo gComprobanteInfo)
        {
            return ComprobanteDAL.Insert(gComprobanteInfo);
        }

        /// <summary>
        /// The invoice of the CFDI IdgMaestra; null when there is none.
        /// </summary>
        public virtual CLS_gComprobanteInfo GetEntityObject(int IdgMaestra)
        {
            return ComprobanteDAL.GetEntityObject(IdgMaestra);
        }

        /// <summary>
        /// The invoice headers' book (gComprobanteENC), with the fields CLS_gComprobanteDAL writes
        /// (the UUID as long as the master book's: a CFDI's second payment is imported as UUID-1).
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, CLS_gComprobanteDAL.m_BookName, "Encabezados de las facturas",
                "IdgMaestra:NUMERO:10", "UUID", "Serie", "Folio", "InvoiceDate:FECHA", "FechaTimbrado:FECHA", "FormaDePago", "CondicionesDePago:TEXTO:1000",
                "NoCertificadoSAT", "SelloCFD:TEXTO:4000", "SelloSAT:TEXTO:4000", "EmisorRFC", "EmisorRazonSocial:TEXTO:500", "ReceptorRFC", "ReceptorRazonSocial:TEXTO:500",
                "ReceptorUsoCFDI", "CfdiRelacionadoTipoRelacion", "CfdiRelacionadoUUID:TEXTO:4000", "Subtotal:NUMERO", "Descuento:NUMERO", "Iva:NUMERO", "Total:NUMERO");
        }

        /// <summary>
        /// The invoice lines' book (gComprobanteDET, IdComprobante the header).
        /// </summary>
        public CLS_BookStructure GetDetailBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, CLS_gComprobanteDAL.m_DetailBookName, "Conceptos de las facturas",
                "IdComprobante:NUMERO:10", "NoIdentificacion", "Cantidad:NUMERO", "Unidad", "Descripcion:TEXTO:1000", "ValorUnitario:NUMERO", "Importe:NUMERO",
                "ClaveProdServ", "ClaveUnidad", "Descuento:NUMERO");
        }

        /// <summary>
        /// Creates the invoice lines' book when it is missing and adds the fields its table lacks.
        /// </summary>
        public void VerifyDetailFields()
        {
            CLS_AssemblyStructure.VerifyBook(GetDetailBookStructure(""), ConnectionString);
        }

        /// <summary>
        /// Widens the seals of the invoices to NVARCHAR(MAX).
        /// </summary>
        public void AltergComprobante()
        {
            ComprobanteDAL.AlterColumnsToMax("SelloCFD", "SelloSAT");
        }

        /// <summary>
        /// Widens the names of issuer and receiver and the conditions of payment to NVARCHAR(MAX).
        /// </summary>
        public void AlterFieldsComprobanteENC()
        {
            ComprobanteDAL.AlterColumnsToMax("EmisorRazonSocial", "ReceptorRazonSocial", "CondicionesDePago");
        }

        public bool CreateIdgMaestraIndex()
        {
            return ComprobanteDAL.CreateIndex("IX_gComprobanteENC_IdgMaestra", new CLS_gComprobanteInfo.FieldNames().IdgMaestra);
        }

        /// <summary>
        /// The index the credit notes are found by: the kind of relation and the CFDI.
        /// </summary>
        public bool CreateIndexComprobanteCFDIRelacionado()
        {
            CLS_gComprobanteInfo.FieldNames Names = new CLS_gComprobanteInfo.FieldNames();
            return ComprobanteDAL.CreateIndex("IX_gComprobanteENC_CfdiRelacionado", Names.CfdiRelacionadoTipoRelacion, Names.IdgMaestra);
        }

        /// <summary>
        /// The report of the printed format of the invoices (GetComprobantes): the CFDI whose ids
        /// come joined with commas, with their invoice header.
        /// </summary>
        public int GetOrCreateDefaultFormatPrint()
        {
            return new CLS_gMaestraBAL { ConnectionString = ConnectionString }.GetOrCreateFormatPrint("GetComprobantes", "Formato de impresión de comprobantes", CLS_gComprobanteDAL.m_BookName, "IdgMaestra");
        }
    }
}
