using System;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.My.Resources;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    public class CLS_FixesBAL
    {
        /// <summary>
        /// Created in the constructor. The shared ConnectionString setter and every method delegate
        /// to it, so a subclass that replaces it changes where all the fixes run.
        /// </summary>
        protected CLS_FixesDAL FixesDAL;
        
        /// <summary>
        /// This has no storage of its own. It reads and writes the DAL's value directly, so setting
        /// it before calling any method decides which database is changed.
        /// </summary>
        public string ConnectionString
        {
            get { return FixesDAL.ConnectionString; }
            set { FixesDAL.ConnectionString = value; }
        }

        public CLS_FixesBAL()
        {
            FixesDAL = new CLS_FixesDAL();
        }

        /// <summary>
        /// Crea o altera una función de SQL para
        /// separar con un separador una cadena
        /// </summary>
        public int CreateSQLFunctionStringSplit()
        {
            try
            {
                // The SQL text comes from embedded resources. The method returns whatever the DAL
                // returns, and any failure surfaces only as the wrapped exception below.
                return FixesDAL.CreateOrAlterSQLFunction(Resources.Function_SQL_String_Split);
            }
            catch (Exception ex)
            {
                // The message reads "Type.Method: inner message" plus a newline. GetType() returns
                // the runtime type, so a subclass reports its own name rather than CLS_FixesBAL.
                // Nested wrappers stack one line per layer.
                throw new Exception(string.Format("{0}.{1}: {2}{3}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, Environment.NewLine));
            }
        }

        /// <summary>
        /// Crea o altera una función de SQL para crear la fecha
        /// </summary>
        public int CreateSQLFunctionDateFromParts()
        {
            try
            {
                return FixesDAL.CreateOrAlterSQLFunction(Resources.Function_SQL_DateFromParts);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("{0}.{1}: {2}{3}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, Environment.NewLine));
            }
        }

        /// <summary>
        /// Crea o altera una función de SQL para obtener el último
        /// dia del mes
        /// </summary>
        public int CreateSQLFunctionEOMonth()
        {
            try
            {
                return FixesDAL.CreateOrAlterSQLFunction(Resources.Function_SQL_EOMonth);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("{0}.{1}: {2}{3}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, Environment.NewLine));
            }
        }

        /// <summary>
        /// Crea o altera una función de SQL para redondear
        /// </summary>
        public int CreateSQLFunctionRoundSAT()
        {
            try
            {
                return FixesDAL.CreateOrAlterSQLFunction(Resources.Function_SQL_Round_SAT);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("{0}.{1}: {2}{3}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, Environment.NewLine));
            }
        }

        /// <summary>
        /// Crea o altera una función de SQL para limitar precisión
        /// </summary>
        public int CreateSQLFunctionLimitPrecision()
        {
            try
            {
                return FixesDAL.CreateOrAlterSQLFunction(Resources.Function_SQL_Limit_Precision);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("{0}.{1}: {2}{3}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, Environment.NewLine));
            }
        }

        /// <summary>
        /// Altera los procedimientos de libros de la base de datos
        /// </summary>
        public int AlterbookProceduresDb()
        {
            try
            {
                // Unlike the function installers, this passes no resource script. The DAL decides
                // which ledger procedures are altered.
                return FixesDAL.AlterbookProceduresDb();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("{0}.{1}: {2}{3}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, Environment.NewLine));
            }
        }
    }
}
