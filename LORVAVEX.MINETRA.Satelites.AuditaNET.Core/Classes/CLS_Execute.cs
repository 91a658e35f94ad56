using System;
using System.Diagnostics;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.Classes;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Classes
{
    /// <summary>
    /// Headless entry of AuditaNET Core: signs a user in against the project's configuration
    /// (Lorvavex.sys in the given folder). Login receives the arguments as the programs do
    /// (USER PASS OPTION ...) and returns the error message, or an empty string on success.
    /// </summary>
    public class CLS_Execute : CLS_BaseExecute
    {
        protected override string ProductName
        {
            get
            {
                return "AuditaNET";
            }
        }

        /// <summary>
        /// AuditaNET Core runs no option of its own here: every key is refused.
        /// </summary>
        protected override void MenuOptions(string OptionKey)
        {
            throw new Exception(string.Format("No se encontró la opción [{0}].", OptionKey));
        }

        /// <summary>
        /// Parameters holds login, password and the option ("." for none, which is not run).
        /// Loads the configuration from Path and checks the user; on success GLOBAL.CONFIG holds
        /// the project's connection strings and GLOBAL.gUsuario the user.
        /// </summary>
        public string Login(string[] Parameters, string Path)
        {
            try
            {
                if (Parameters == null || Parameters.Length < 2)
                {
                    throw new Exception("No se recibieron las credenciales del usuario.");
                }
                // Config must be loaded before Login, because Login reads
                // GLOBAL.CONFIG.SystemConnectionString to check the database.
                LoadConfig(Path);
                Login(Parameters[0], Parameters[1]);
                return string.Empty;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        private void LoadConfig(string Path)
        {
            try
            {
                GLOBAL.SateliteProductName = ProductName;
                GLOBAL.SateliteProductVersion = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion;
                if (GLOBAL.CONFIG == null || string.IsNullOrEmpty(GLOBAL.CONFIG.SystemConnectionString))
                {
                    GLOBAL.CONFIG = !string.IsNullOrWhiteSpace(Path) ? new CLS_Config99(FileSysName, Path) : new CLS_Config99(FileSysName);
                    GLOBAL.CONFIG.Read();
                    GLOBAL.CONFIG.CONN_STRING_SIST = GLOBAL.CONFIG.EstuderConnectionString;
                    GLOBAL.CONFIG.CONN_STRING_PASS = GLOBAL.CONFIG.PassConnectionString;
                    GLOBAL.CONFIG.CONN_STRING_BOOK = GLOBAL.CONFIG.SystemConnectionString;
                    GLOBAL.CONFIG.CLAVE_SISTEMA = GLOBAL.SateliteProductName;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("LoadConfig: {0}", ex.Message));
            }
        }

        private void Login(string Login, string Password)
        {
            try
            {
                if (!SqlHelper.VerifyDatabaseConnection(GLOBAL.CONFIG.SystemConnectionString))
                {
                    throw new Exception("No fue posible conectarse a la base de datos.");
                }
                if (string.IsNullOrWhiteSpace(Login) || string.IsNullOrEmpty(Password))
                {
                    throw new Exception("No se recibieron las credenciales del usuario.");
                }
                if (CLS_USUARIO.ExistUsuario_(Login, Password))
                {
                    GLOBAL.gUsuario = CLS_USUARIO.GetUsuaurioByLogin_(Login);
                }
                else
                {
                    throw new Exception("El usuario especificado no existe, favor de verificar los datos.");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Login: {0}", ex.Message));
            }
        }
    }
}
