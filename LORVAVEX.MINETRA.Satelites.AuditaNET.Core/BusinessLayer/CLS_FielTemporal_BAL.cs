using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using LORVAVEX.MINETRA.CoreFoundation.Common.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// La FIEL (e.firma) del proyecto guardada en el book Aud_FielTemporal.
    /// </summary>
    public class CLS_FielTemporal_BAL
    {
        private readonly CLS_FielTemporal_DAL FielTemporalDAL;

        /// <summary>
        /// What CheckAndSendMail checks: the e.firma (FIEL), the seal certificate (CSD) the company
        /// seals its CFDI with, and how many days before they expire it warns.
        /// </summary>
        public bool IsFiel { get; set; }
        public bool IsCSD { get; set; }
        public int DiasAvisos { get; set; } = 30;

        public CLS_FielTemporal_BAL(string ConnectionString = "")
        {
            FielTemporalDAL = new CLS_FielTemporal_DAL(ConnectionString);
        }

        /// <summary>
        /// La FIEL más reciente con su clave privada descifrada; null cuando no hay ninguna.
        /// </summary>
        public CLS_FielTemporalInfo GetFIELInfo()
        {
            return FielTemporalDAL.GetFIEL();
        }

        /// <summary>
        /// Mails the administrators of the client's configuration (AdministratorEmail) a notice
        /// for each certificate asked for that has expired or expires within DiasAvisos days: the
        /// FIEL of Aud_FielTemporal, and the CSD of the last CFDI the company issued
        /// (gMaestraSAT). Returns the notices; nothing is sent when there is none.
        /// </summary>
        public List<string> CheckAndSendMail()
        {
            List<string> Avisos = new List<string>();
            DateTime Limite = DateTime.Now.Date.AddDays(DiasAvisos);
            if (IsFiel)
            {
                var Fiel = GetFIELInfo();
                if (Fiel != null && Fiel.ValidoHasta.Year > 1900 && Fiel.ValidoHasta.Date <= Limite)
                    Avisos.Add(Aviso("e.firma (FIEL)", Fiel.RFC, Fiel.ValidoHasta));
            }
            if (IsCSD)
            {
                X509Certificate2 Csd = GetCSD();
                if (Csd != null && Csd.NotAfter.Date <= Limite)
                    Avisos.Add(Aviso("certificado de sello digital (CSD)", Csd.SerialNumber, Csd.NotAfter));
            }
            if (Avisos.Count > 0)
            {
                CLS_EstuderConfigurationInfo Config = new CLS_ClientConfiguration().GetConfig();
                List<string> To = (Config.AdministratorEmail ?? "").Split(';').Select(x => x.Trim()).Where(x => x.Length > 0).ToList();
                var Result = new CLS_SendGridManager_BAL(Config.SmtpLogin)
                    .SendMail("AuditaNET", To, "Vigencia de certificados", string.Join(Environment.NewLine, Avisos), false, false, null);
                if (!Result.Sended)
                    throw new Exception(string.Format("CheckAndSendMail: {0}", Result.Message));
            }
            return Avisos;
        }

        private static string Aviso(string Certificado, string Clave, DateTime Vence)
        {
            return Vence.Date < DateTime.Now.Date
                ? string.Format("El {0} [{1}] venció el {2:dd/MM/yyyy}.", Certificado, Clave, Vence)
                : string.Format("El {0} [{1}] vence el {2:dd/MM/yyyy}.", Certificado, Clave, Vence);
        }

        /// <summary>
        /// The seal certificate of the newest CFDI the company issued (its Certificado attribute);
        /// null when there is none.
        /// </summary>
        private X509Certificate2 GetCSD()
        {
            var Compania = new CLS_CompaniaBAL().GetCompaniaInfo();
            string Table = new CLS_MAESTRA { ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString }.GetHeaderTableName("gMaestraSAT");
            if (Compania == null || string.IsNullOrWhiteSpace(Table))
                return null;
            DataTable Xml = SqlHelper.ExecuteDatatableWithParameters(string.Format("SELECT TOP 1 XmlSAT FROM [{0}] WHERE NUM_DOC > 0 AND RFCEmisorSAT = @Rfc AND ISNULL(XmlSAT, '') <> '' ORDER BY FechaTimbradoSAT DESC", Table),
                PROCNASA.GLOBAL.CONFIG.SystemConnectionString, new SqlParameter("@Rfc", Compania.Rfc ?? ""));
            if (Xml.Rows.Count == 0)
                return null;
            Match Certificado = Regex.Match(Convert.ToString(Xml.Rows[0][0]), "\\sCertificado=\"([^\"]+)\"");
            return Certificado.Success ? new X509Certificate2(Convert.FromBase64String(Certificado.Groups[1].Value)) : null;
        }
    }
}
