/*
 * Reads balance ("saldo") book data: a constructor works out which book and header table to use
 * from an id or a name through CLS_Conf_Bloq, and the query methods run trial-balance stored
 * procedures or ad hoc SELECTs. Each constructor copies the global system connection string when
 * it is configured; otherwise ConnectionString stays null unless the caller sets it. The two
 * balance-sheet methods ignore ConnectionString and use the global connection string directly. Ad
 * hoc SQL is built by string formatting, with values passed through EscapeSqlLiteral and table
 * names through QuoteTableName.
 */
#region Imports

using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.DataAccess;

#endregion

namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.DefaultBooks
{
    public class CLS_SaldoDAL
    {
        /// <summary>
        /// Appended as a suffix by the name-based constructor, and passed to
        /// Functions.GetHeaderTableName in ExisteCuentaEnAnio.
        /// </summary>
        public const string BookName = "eSaldo";
        public const string HeaderTableName = "eSaldo";

        private string _ConnectionString;
        private Int32 _IdBookSaldos;
        private string _eSaldosBookName;
        private string _eSaldosHeaderTableName;
        public string ConnectionString
        {
            get
            {
                return this._ConnectionString;
            }
            set
            {
                this._ConnectionString = value;
            }
        }
        public Int32 IdBookSaldos
        {
            get
            {
                return this._IdBookSaldos;
            }
            set
            {
                this._IdBookSaldos = value;
            }
        }

        /// <summary>
        /// InfoSAT_41_eSaldo
        /// </summary>
        public string eSaldosBookName
        {
            get
            {
                return this._eSaldosBookName;
            }
            set
            {
                this._eSaldosBookName = value;
            }
        }

        /// <summary>
        /// eSaldo
        /// </summary>
        public string eSaldosHeaderTableName
        {
            get
            {
                return this._eSaldosHeaderTableName;
            }
            set
            {
                this._eSaldosHeaderTableName = value;
            }
        }
        /// <summary>
        /// The book is looked up only for ids above zero; otherwise eSaldosBookName and
        /// eSaldosHeaderTableName stay null. The connection string is assigned first because it is
        /// copied into the lookup object before GetBook runs.
        /// </summary>
        public CLS_SaldoDAL(Int32 pIdBookPolizas)
        {
            this.IdBookSaldos = pIdBookPolizas;
            if (LORVAVEX.PROCNASA.GLOBAL.CONFIG != null && (!String.IsNullOrEmpty(LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString))) ConnectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            if (this.IdBookSaldos > 0)
            {
                CLS_Conf_Bloq bloqConsulta = new CLS_Conf_Bloq();
                bloqConsulta.ConnectionString = this.ConnectionString;
                LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_BookInfo bookinfo = bloqConsulta.GetBook(this.IdBookSaldos);
                this.eSaldosBookName = bookinfo.Name;
                this.eSaldosHeaderTableName = bookinfo.HeaderTableName;
            }
        }
        /// <summary>
        /// A null or empty name skips the lookup, leaving IdBookSaldos at 0. The stored name is the
        /// adjusted one, so it can differ from the argument.
        /// </summary>
        public CLS_SaldoDAL(string SaldosBookName)
        {
            if (LORVAVEX.PROCNASA.GLOBAL.CONFIG != null && (!String.IsNullOrEmpty(LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString))) ConnectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            if (!String.IsNullOrEmpty(SaldosBookName))
            {
                CLS_Conf_Bloq bloqConsulta = new CLS_Conf_Bloq();
                bloqConsulta.ConnectionString = this.ConnectionString;
                // Case-sensitive substring test: for example "InfoSAT_41" becomes
                // "InfoSAT_41_eSaldo", while a name without "InfoSAT" is looked up unchanged.
                if (SaldosBookName.IndexOf("InfoSAT") > -1) SaldosBookName = String.Format("{0}_{1}", SaldosBookName, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.DefaultBooks.CLS_SaldoDAL.BookName);
                LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_BookInfo bookinfo = bloqConsulta.GetBook(SaldosBookName);
                this.IdBookSaldos = bookinfo.Id;
                this.eSaldosBookName = SaldosBookName;
                this.eSaldosHeaderTableName = bookinfo.HeaderTableName;
            }
        }
        /// <summary>
        /// Sets only the connection string; the book id, name and header table remain unset.
        /// </summary>
        public CLS_SaldoDAL()
        {
            if (LORVAVEX.PROCNASA.GLOBAL.CONFIG != null && (!String.IsNullOrEmpty(LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString))) ConnectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        private static string EscapeSqlLiteral(string value)
        {
            // Doubles each single quote so the value can sit inside a '...' SQL literal, for
            // example O'Neil becomes O''Neil; null passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }

        private static string QuoteTableName(string name)
        {
            if (name == null) return null;
            // Each dot-separated part is trimmed of spaces and brackets, any remaining ']' is
            // doubled, and the part is wrapped in brackets, so "dbo.[eSaldo]" becomes
            // "[dbo].[eSaldo]".
            return string.Join(".", name.Split('.').Select(part => "[" + part.Trim().Trim('[', ']').Replace("]", "]]") + "]"));
        }

        public DataTable BalanzaDeComprobacion(int Mes, int Anio, string Sp_BalanzaComprobacion)
        {
            int numParam = 0;

            // PARAMETROS DEL SP EXTERNO
            System.Data.DataTable tblParametros = LORVAVEX.PROCNASA.DataAccess.SqlHelper.ExecuteDatatable("SELECT * FROM INFORMATION_SCHEMA.PARAMETERS WHERE SPECIFIC_NAME = '" + EscapeSqlLiteral(Sp_BalanzaComprobacion) + "' ORDER BY SPECIFIC_NAME,  ORDINAL_POSITION", LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString);
            // A null result leaves numParam at 0. An empty procedure name matches no rows, so the
            // default procedure also gets seven arguments.
            if (tblParametros != null) numParam = tblParametros.Rows.Count;

            Hashtable Parametros = new Hashtable();
            Parametros.Add("@MES", Mes);
            Parametros.Add("@ANIO", Anio);
            Parametros.Add("@CUENTACONTABLE", "");
            Parametros.Add("@DEPTO", 0);
            Parametros.Add("@NIVEL", 0);
            Parametros.Add("@AGRUPAR_COLECTIVAS", "");
            Parametros.Add("@QUITAR_CEROS", "");
            if (numParam == 8) Parametros.Add("@DEPTOVIRTUAL", "");
            // An empty name selects usp_RPT_CXCBALANZADECOMPROBACIÓN; any other name is used as
            // given. The call passes 300 as its last argument.
            return SqlHelper.GetTableFromStoredProcedure(Conversions.ToString(Interaction.IIf(Operators.CompareString(Sp_BalanzaComprobacion, "", false) == 0, "usp_RPT_CXCBALANZADECOMPROBACIÓN", String.Format("{0}", Sp_BalanzaComprobacion))), Parametros, LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString, 300);
        }
        /// <summary>
        /// Sends month and year to a fixed closing-balance procedure, without the extra numeric
        /// argument that BalanzaDeComprobacion passes.
        /// </summary>
        public DataTable BalanzaDeComprobacionCierre(int Mes, int Anio)
        {
            Hashtable Parametros = new Hashtable();
            Parametros.Add("@MES", Mes);
            Parametros.Add("@ANIO", Anio);

            return SqlHelper.GetTableFromStoredProcedure("usp_RPT_CXCBALANZADECOMPROBACIÓNCIERRE", Parametros, GLOBAL.CONFIG.SystemConnectionString);

        }
        /// <summary>
        /// Returns a DataTable typed as object holding rows with num_doc &gt; 0 for the year. The
        /// parameter BookName shadows the constant here, and the year is an int, so it is formatted
        /// in without quoting.
        /// </summary>
        public object GetSaldosInvert(string BookName, int anioPoliza)
        {
            return LORVAVEX.PROCNASA.DataAccess.SqlHelper.ExecuteDatatable(string.Format("Select * from {0} where num_doc > 0 and CveAnioEjer ={1}", QuoteTableName(BookName), anioPoliza), this.ConnectionString);
        }
        /// <summary>
        /// The header table comes from the constant BookName, not from this instance's book fields.
        /// Any exception is rethrown as a plain Exception whose message is prefixed with the method
        /// name, and the original exception is not attached.
        /// </summary>
        public bool  ExisteCuentaEnAnio(string CveCtaContable,string anio)
        {
            bool existe  = false;
            try
            {
                string headerBook = Functions.GetHeaderTableName(BookName);

                //Se buscan los registros de la cuenta en los saldos.
                System.Data.DataTable saldos = LORVAVEX.PROCNASA.DataAccess.SqlHelper.ExecuteDatatable(string.Format("select * from {0} where {1} = '{2}' and {3} = '{4}' and num_doc > 0;",
                                                                                                        headerBook,
                                                                                                        "CveCtaContable",
                                                                                                        EscapeSqlLiteral(CveCtaContable), 
                                                                                                        "CveAnioEjer",
                                                                                                        EscapeSqlLiteral(anio)), this.ConnectionString);
                // A null table and an empty table both give false.
                if (saldos !=null && saldos.Rows.Count >0)
                {
                    existe = true;
                }
                else
                {
                    existe = false;
                }
            }
            catch (Exception ex)
            {   
                throw new Exception(String.Format("CLS_SaldoDAL.ExisteCuentaEnAnio:{0}", ex.Message));
            }
            return existe;
        }
    }
}
