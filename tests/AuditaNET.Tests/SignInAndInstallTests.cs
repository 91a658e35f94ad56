using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.PROCNASA.DataAccess;
using Tests.Common;
using Xunit;

namespace AuditaNET.Tests
{
    /// <summary>
    /// AuditaNET.exe's start against SQL Server's replacement: "USER PASS ANAE 0 AUTOSTART" signs
    /// the user in and runs the module's install (ChkAuditaNET), which creates its books, the
    /// months, the procedures of the summaries and the IVA, its reports and its permissions.
    /// </summary>
    [Collection(CLS_SqlServerCollection.Name)]
    public class SignInAndInstallTests
    {
        private readonly CLS_SqlServerFixture Sql;

        public SignInAndInstallTests(CLS_SqlServerFixture Sql)
        {
            this.Sql = Sql;
        }

        /// <summary>
        /// Each book is in dbconf_bloq, with its tables (dbMaestra) holding the book's fields;
        /// the procedures, the twelve months and a report of the install are there.
        /// </summary>
        [Fact]
        public void SignedInUserInstallsTheBooks()
        {
            Sql.AddUser("ANT", "auditanet", "Clave.3", "Usuario de AuditaNET");
            using (Sql.UseConfig())
            {
                List<string> closed = new List<string>();
                using (Timer closer = new Timer { Interval = 200 })
                {
                    closer.Tick += (sender, e) =>
                    {
                        Form top = Application.OpenForms.Cast<Form>().LastOrDefault();
                        if (top == null) return;
                        closed.Add(top.Text + "|" + Screens.Message(top));
                        top.Close();
                    };
                    closer.Start();
                    new CLS_Execute().Start(new[] { "auditanet", "Clave.3", "ANAE", "0", "AUTOSTART" });
                }

                Assert.Equal(new[] { "Información|Proceso de verificación de tablas terminado correctamente." }, closed);
                CLS_Conf_Bloq books = new CLS_Conf_Bloq();
                foreach (CLS_BookStructure book in new ChkAuditaNET().GetDefaultBookStruct())
                {
                    CLS_BookInfo installed = books.GetBook(book.BookInfo.Name);
                    Func<string, List<string>> columns = table => books.GetFieldColumns(table).Rows.Cast<DataRow>().Select(row => row["COLUMN_NAME"].ToString()).ToList();
                    Assert.All(book.Template.Fields, field => Assert.Contains(field.FieldName, columns(field.SectionType == 'D' ? installed.DetailTableName : installed.HeaderTableName), StringComparer.OrdinalIgnoreCase));
                }
                string ebook = Sql.ConnectionString(CLS_SqlServerFixture.DbSystem);
                List<string> procedures = SqlHelper.ExecuteDatatable("SELECT name FROM sys.procedures", ebook).Rows.Cast<DataRow>().Select(row => row[0].ToString()).ToList();
                Assert.All(ChkAuditaNET.Procedures, procedure => Assert.Contains(procedure, procedures));
                Assert.Equal(12, new CLS_MesesBAL { ConnectionString = ebook }.GetSimpleHelpTable().Rows.Count);
                Assert.NotNull(new CLS_ReportBAL { ConnectionString = ebook }.GetReport("NominasImportadasSAT"));
                // The permissions AuditaNET checks, its requests' monitors' (6) among them.
                Assert.Equal(new[] { 0, 1, 2, 6 }, SqlHelper.ExecuteDatatable("SELECT PERMISO FROM dbPERMISOS WHERE CVESIST = 2 ORDER BY PERMISO", Sql.ConnectionString(CLS_SqlServerFixture.DbPass)).Rows.Cast<DataRow>().Select(row => Convert.ToInt32(row[0])));
            }
        }
    }
}
