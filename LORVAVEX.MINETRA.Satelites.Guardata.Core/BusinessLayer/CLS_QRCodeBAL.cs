using System;
using System.Globalization;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using QRCoder;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The QR code of a printed CFDI (the text SAT asks for, by version), stored for the report
    /// that prints it and deleted after.
    /// </summary>
    public class CLS_QRCodeBAL
    {
        private readonly CLS_QRCodeDAL QRCodeDAL = new CLS_QRCodeDAL();

        /// <summary>
        /// Builds the CFDI's QR code (PixelsPerModule pixels a module) and stores it under the
        /// report run IdSec.
        /// </summary>
        public int BuildAndInsertQRCode(int IdSec, int IdgMaestra, double Total, double TipoDeCambio, string VersionCFDI, string SelloCFD, string RFCEmisor, string RFCReceptor, string UUID, int PixelsPerModule)
        {
            using (QRCodeGenerator generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(GetQRText(Total, VersionCFDI, SelloCFD, RFCEmisor, RFCReceptor, UUID), QRCodeGenerator.ECCLevel.M))
            {
                return QRCodeDAL.Insert(IdSec, IdgMaestra, new PngByteQRCode(data).GetGraphic(PixelsPerModule));
            }
        }

        /// <summary>
        /// Deletes the QR codes of the report run for the CFDI given (IDs joined by commas).
        /// </summary>
        public void DeleteQRCode(int IdSec, string IdgMaestraIds)
        {
            QRCodeDAL.Delete(IdSec, IdgMaestraIds);
        }

        public void DeleteQRCode(int IdSec, int IdgMaestra)
        {
            DeleteQRCode(IdSec, IdgMaestra.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The text of the QR code: for CFDI 3.3 and later SAT's verification address with the
        /// UUID, RFCs, total (no needless zeros) and the last eight characters of the seal; for
        /// earlier versions the printed expression ?re=&amp;rr=&amp;tt=(10.6 digits)&amp;id=.
        /// </summary>
        public static string GetQRText(double Total, string VersionCFDI, string SelloCFD, string RFCEmisor, string RFCReceptor, string UUID)
        {
            double version;
            if (double.TryParse(VersionCFDI, NumberStyles.Float, CultureInfo.InvariantCulture, out version) && version >= 3.3)
            {
                string sello = SelloCFD ?? string.Empty;
                return string.Format(CultureInfo.InvariantCulture, "https://verificacfdi.facturaelectronica.sat.gob.mx/default.aspx?id={0}&re={1}&rr={2}&tt={3}&fe={4}",
                    UUID, RFCEmisor, RFCReceptor, Total.ToString("0.0#####", CultureInfo.InvariantCulture), sello.Length > 8 ? sello.Substring(sello.Length - 8) : sello);
            }
            return string.Format(CultureInfo.InvariantCulture, "?re={0}&rr={1}&tt={2:0000000000.000000}&id={3}", RFCEmisor, RFCReceptor, Total, UUID);
        }

        /// <summary>
        /// The QR codes' book (gQRCode): the image of each CFDI's code, by the program (IdSec) and
        /// the CFDI (IdgMaestra) it was printed for.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, CLS_QRCodeDAL.m_BookName, "Codigos QR de los comprobantes",
                CLS_QRCodeDAL.IdSecField + ":NUMERO:10", CLS_QRCodeDAL.IdgMaestraField + ":NUMERO:10", CLS_QRCodeDAL.QRCodeField + ":ARCHIVO");
        }

        /// <summary>
        /// Makes the image column of the QR codes' book binary (VARBINARY(MAX)), as the PNG images
        /// written into it need.
        /// </summary>
        public static void AlterTableFieldQRCode()
        {
            new CLS_QRCodeDAL().AlterFieldQRCode();
        }
    }
}
