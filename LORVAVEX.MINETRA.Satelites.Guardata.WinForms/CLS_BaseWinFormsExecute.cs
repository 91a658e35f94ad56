using System;
using System.Collections.Generic;
using System.Linq;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.Classes;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms
{
    /// <summary>
    /// Base of the WinForms programs' CLS_Execute. The suite starts a program as
    /// "PROGRAM.exe USER PASS OPTIONKEY [parameters]": Start loads the configuration, signs the user
    /// in, keeps the option (OptionKey) and the parameters after it (ParameterList) and runs Options,
    /// which each program overrides with its menu of options.
    /// </summary>
    public abstract class CLS_BaseWinFormsExecute
    {
        public string OptionKey { get; set; }

        public List<string> ParameterList { get; set; } = new List<string>();

        /// <summary>
        /// The environment variable through which a program of the suite hands the user's password
        /// to the program it starts, with "" in PASS's place, off the command line: Login sets it in
        /// the program's own environment, which every program it starts inherits.
        /// </summary>
        public const string PasswordVariable = "MINETRA_PASSWORD";

        /// <summary>
        /// The system's key in the configuration (CLAVE_SISTEMA) and in messages; the running
        /// product unless the program names its own.
        /// </summary>
        protected virtual string SystemCode
        {
            get { return GLOBAL.SateliteProductName; }
        }

        /// <summary>
        /// Runs the option; here only for an option the program does not offer.
        /// </summary>
        public virtual void Options(string option_key)
        {
            throw new Exception(string.Format("No existe la opción {0} en {1}.", option_key, SystemCode));
        }

        /// <summary>
        /// Starts the program with its command line: USER PASS OPTIONKEY [parameters]; an empty PASS
        /// takes the password from the PasswordVariable environment variable.
        /// </summary>
        public void Start(string[] Args)
        {
            if (Args == null || Args.Length < 3)
            {
                throw new Exception("No se recibieron los parámetros necesarios: USUARIO CONTRASEÑA OPCION [PARAMETROS].");
            }
            LoadConfig();
            Login(Args[0], Args[1] == "" ? Environment.GetEnvironmentVariable(PasswordVariable) : Args[1]);
            OptionKey = Args[2];
            ParameterList = Args.Skip(3).ToList();
            Options(OptionKey);
        }

        /// <summary>
        /// Reads the project's configuration (Lorvavex.sys beside the program) into GLOBAL.CONFIG.
        /// </summary>
        public void LoadConfig()
        {
            GLOBAL.CONFIG.Read();
            GLOBAL.CONFIG.CONN_STRING_SIST = GLOBAL.CONFIG.EstuderConnectionString;
            GLOBAL.CONFIG.CONN_STRING_PASS = GLOBAL.CONFIG.PassConnectionString;
            GLOBAL.CONFIG.CONN_STRING_BOOK = GLOBAL.CONFIG.SystemConnectionString;
            GLOBAL.CONFIG.CLAVE_SISTEMA = SystemCode;
        }

        /// <summary>
        /// Signs the user in (GLOBAL.gUsuario) when login and password match a user of the
        /// password database, and keeps the password in PasswordVariable for the programs it starts.
        /// </summary>
        public void Login(string Login, string Password)
        {
            if (!SqlHelper.VerifyDatabaseConnection(GLOBAL.CONFIG.SystemConnectionString))
            {
                throw new Exception("No fue posible conectarse a la base de datos.");
            }
            if (string.IsNullOrWhiteSpace(Login) || string.IsNullOrEmpty(Password) || !CLS_USUARIO.ExistUsuario_(Login, Password))
            {
                throw new Exception("El usuario especificado no existe, favor de verificar los datos.");
            }
            GLOBAL.gUsuario = CLS_USUARIO.GetUsuaurioByLogin_(Login);
            Environment.SetEnvironmentVariable(PasswordVariable, Password);
        }
    }
}
