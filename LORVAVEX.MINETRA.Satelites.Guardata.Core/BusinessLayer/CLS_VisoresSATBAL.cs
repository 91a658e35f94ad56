using System;
using System.Data.SqlClient;
using System.Globalization;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// SAT's viewers: the book of each generation of their data (VisoresSAT) and the environment
    /// variables they read, project variables of Guardata (section VisoresSAT). A date is kept as
    /// its number yyyyMMdd.
    /// </summary>
    public class CLS_VisoresSATBAL
    {
        public const string BookName = "VisoresSAT";
        public const string ProgramName = "Guardata";
        public const string SectionName = "VisoresSAT";

        public const string VarLastUpdate = "LastUpdate";
        public const string VarLimitDecimals = "LimitDecimals";
        public const string VarStyleOfRound = "StyleOfRound";
        public const string VarTypeRFCRegimenesGeneration = "TypeRFCRegimenesGeneration";
        public const string VarYearInitGeneration = "YearInitGeneration";
        public const string VarModuleGeneration = "ModuleGeneration";

        public string ConnectionString { get; set; }

        public CLS_VisoresSATBAL()
        {
            if (PROCNASA.GLOBAL.CONFIG != null && !string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
                ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// One document per generation of the viewers' data (VisoresSATData) of a company and
        /// period, with the totals of the viewers for a year, period, direction and CFDI type; its
        /// table is VisoresSAT_ENC, as AuditaNET's CFDI analysis and IVA read it.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.BuildWithTable(AssemblyName, BookName, BookName + "_ENC", "Generaciones de los visores del SAT",
                "RFC", "Anio:NUMERO", "Mes:NUMERO", "Modulo", "FechaGeneracion:FECHA", "Estatus", "Mensaje:TEXTO:4000",
                "EJERCICIO:NUMERO", "PERIODO", "FACTURA_DIRECCION", "CFDI_TIPO", "CANCELADAS:NUMERO", "VIGENTES:NUMERO", "SUBTOTAL:NUMERO",
                "DESCUENTO:NUMERO", "SUBTOTAL_NETO:NUMERO", "RET_ISR:NUMERO", "RET_IVA:NUMERO", "RET_IEPS:NUMERO", "TRAS_IVA_BASE_PODEBI:NUMERO",
                "TRAS_IVA_BASE_NO_OBJETO:NUMERO", "TRAS_IVA_BASE_EXENTO:NUMERO", "TRAS_IVA_BASE_0:NUMERO", "TRAS_IVA_BASE_8:NUMERO",
                "TRAS_IVA_BASE_16:NUMERO", "TRAS_IVA_IMPUESTO_8:NUMERO", "TRAS_IVA_IMPUESTO_16:NUMERO", "TRAS_IEPS_BASE:NUMERO", "TRAS_IEPS_IMPUESTO:NUMERO");
        }

        /// <summary>
        /// The date the viewers' data was last brought up to date; none yet (DateTime.MinValue)
        /// when the variable is missing or zero.
        /// </summary>
        public DateTime GetVarEnvLastUpdate()
        {
            return ToDate(GetVarEnv(SectionName, VarLastUpdate));
        }

        /// <summary>
        /// Clears the viewers' data generated before that date (their format changed then), and
        /// the last update when it is older; returns the rows cleared.
        /// </summary>
        public int DestroyBeforeLastUpdate(DateTime Date)
        {
            int cleared = 0;
            string table = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(CLS_VisoresSATDataBAL.BookName);
            if (!string.IsNullOrWhiteSpace(table))
                cleared = Convert.ToInt32(SqlHelper.ExecuteDatatableWithParameters(string.Format("DELETE FROM [{0}] WHERE FechaActualizacion < @Date; SELECT @@ROWCOUNT;", table),
                    ConnectionString, new SqlParameter("@Date", Date)).Rows[0][0]);
            DateTime last = GetVarEnvLastUpdate();
            if (last != DateTime.MinValue && last < Date)
                SetVarEnv(SectionName, VarLastUpdate, 0);
            return cleared;
        }

        public void CreateVarEnvLastUpdate() { CreateVarEnv(SectionName, VarLastUpdate, 0); }

        public int SetVarEnvLastUpdate(DateTime Date)
        {
            return SetVarEnv(SectionName, VarLastUpdate, decimal.Parse(Date.ToString("yyyyMMdd", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The first year generations take; the current one when the variable is missing.
        /// </summary>
        public int GetVarEnvYearInitGeneration()
        {
            int year = Convert.ToInt32(GetVarEnv(SectionName, VarYearInitGeneration));
            return year > 0 ? year : DateTime.Today.Year;
        }

        /// <summary>
        /// Decimals the viewers' amounts are limited to (2).
        /// </summary>
        public void CreateVarEnvLimitDecimals() { CreateVarEnv(SectionName, VarLimitDecimals, 2); }

        /// <summary>
        /// How amounts are rounded: 0 as SAT does (Round_SAT), 1 truncated (Limit_Precision).
        /// </summary>
        public void CreateVarEnvStyleOfRound() { CreateVarEnv(SectionName, VarStyleOfRound, 0); }

        /// <summary>
        /// Which RFC's tax regimes a generation takes: 0 the company's, 1 those of its parties.
        /// </summary>
        public void CreateVarEnvTyperRFCRegimenesGeneration() { CreateVarEnv(SectionName, VarTypeRFCRegimenesGeneration, 0); }

        /// <summary>
        /// The first year generations take (the year the variable is created in).
        /// </summary>
        public void CreateVarEnvYearInitGeneration() { CreateVarEnv(SectionName, VarYearInitGeneration, DateTime.Today.Year); }

        /// <summary>
        /// The module whose books a generation reads: 0 Guardata, 1 AuditaNET.
        /// </summary>
        public void CreateVarEnvModuleGeneration() { CreateVarEnv(SectionName, VarModuleGeneration, 0); }

        /// <summary>
        /// Creates the variable with that value when it is missing; an existing one keeps its
        /// value. Returns its Id.
        /// </summary>
        internal static int CreateVarEnv(string Section, string Clave, decimal Value)
        {
            CLS_ProjectVariableBAL variables = new CLS_ProjectVariableBAL();
            CLS_ProjectVariableInfo variable = variables.GetProjectVariable(ProgramName, Section, Clave);
            if (variable != null && variable.Id > 0)
                return variable.Id;
            return variables.Save(new CLS_ProjectVariableInfo { ProgramName = ProgramName, SectionName = Section, ClaveValue = Clave, VariableName = Clave, NumeroValue = Value });
        }

        internal static decimal GetVarEnv(string Section, string Clave)
        {
            CLS_ProjectVariableInfo variable = new CLS_ProjectVariableBAL().GetProjectVariable(ProgramName, Section, Clave);
            return variable == null ? 0 : variable.NumeroValue;
        }

        internal static int SetVarEnv(string Section, string Clave, decimal Value)
        {
            CLS_ProjectVariableBAL variables = new CLS_ProjectVariableBAL();
            CLS_ProjectVariableInfo variable = variables.GetProjectVariable(ProgramName, Section, Clave) ?? new CLS_ProjectVariableInfo { ProgramName = ProgramName, SectionName = Section, ClaveValue = Clave, VariableName = Clave };
            variable.NumeroValue = Value;
            return variables.Save(variable);
        }

        /// <summary>
        /// The date a number yyyyMMdd stands for; DateTime.MinValue for zero or a number that is
        /// no date.
        /// </summary>
        internal static DateTime ToDate(decimal Value)
        {
            DateTime date;
            return DateTime.TryParseExact(decimal.Truncate(Value).ToString(CultureInfo.InvariantCulture), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? date : DateTime.MinValue;
        }
    }
}
