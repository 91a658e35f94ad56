using System;
using System.IO;
using ConnectorSATCore.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess
{
    /// <summary>
    /// The SAT mass-download (WS) screens as the programs open them, and the project's FIEL as the
    /// SAT's web services take it: a PFX built from its certificate and key.
    /// </summary>
    public class CLS_SATWSProcess
    {
        /// <summary>
        /// The PFX of the project's FIEL and its password, once GetOrCreatePFX built it.
        /// </summary>
        public static string FileNamePfX { get; set; }
        public static string PasswordPfx { get; set; }

        /// <summary>
        /// The caption and tag of a screen of the project: its title and the project, so that the
        /// screens of two projects open at once can be told apart.
        /// </summary>
        public string CreateTagForm(string Title, string Project)
        {
            return string.Format("{0} - {1}", Title, Project);
        }

        /// <summary>
        /// Builds the PFX of the project's FIEL (Aud_FielTemporal: its .cer, .key and the key's
        /// password) in the temporary folder; returns its path and keeps the password in
        /// PasswordPfx.
        /// </summary>
        public static string GetOrCreatePFX()
        {
            CLS_FielTemporalInfo Fiel = new CLS_FielTemporal_BAL().GetFIELInfo();
            if (Fiel == null || !File.Exists(Fiel.RutaCertificado) || !File.Exists(Fiel.RutaKey))
                throw new Exception("GetOrCreatePFX: No está configurada la FIEL del proyecto o no se encuentran sus archivos.");
            byte[] Pfx = new CLS_SATWS_Peticiones((string)null, Fiel.ClavePrivada).CerKey2Pfx(File.ReadAllBytes(Fiel.RutaCertificado), File.ReadAllBytes(Fiel.RutaKey), Fiel.ClavePrivada);
            if (Pfx == null)
                throw new Exception("GetOrCreatePFX: No fue posible generar el PFX. Revise los archivos de la FIEL y su contraseña.");
            string FileName = Path.Combine(Path.GetTempPath(), string.Format("{0}.pfx", string.IsNullOrWhiteSpace(Fiel.RFC) ? "FIEL" : Fiel.RFC));
            File.WriteAllBytes(FileName, Pfx);
            PasswordPfx = Fiel.ClavePrivada;
            return FileName;
        }

        /// <summary>
        /// Authenticates with the PFX at the SAT's web service; returns the token.
        /// </summary>
        public static string GetToken(string FileNamePfX, string PasswordPfx)
        {
            return new CLS_SATWS_Peticiones(FileNamePfX, PasswordPfx).GetToken(FileNamePfX, PasswordPfx);
        }
    }
}
