using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.Classes;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;
using SATConsultaCFDI;
using Tests.Common;
using Xunit;

namespace Guardata.Core.Tests
{
    /// <summary>
    /// The jobs of Guardata's headless entry (CLS_Execute.ExecuteOption, as ServerZero calls it
    /// with "USER PASS CODE params" and the folder of Lorvavex.sys) on SQL Server's replacement,
    /// in a project where the module's install (CLS_Guardata) made the books: the layout import
    /// (GAV) and the SAT status update (ZSU).
    /// </summary>
    [Collection(CLS_SqlServerCollection.Name)]
    public class HeadlessJobsTests
    {
        /// <summary>
        /// Fixture folders whose install has already run. It is static because xUnit builds a new
        /// instance for every test, so the install runs once per server, not once per test.
        /// </summary>
        private static readonly HashSet<string> Installed = new HashSet<string>();
        private readonly CLS_SqlServerFixture Sql;

        public HeadlessJobsTests(CLS_SqlServerFixture Sql)
        {
            this.Sql = Sql;
        }

        /// <summary>
        /// GAV imports the TXT layouts of the branch (LayoutTXT\BRANCH in the folder given) into
        /// the master book.
        /// </summary>
        [Fact]
        public void LayoutImportAddsTheBranchsInvoices()
        {
            // The date 2023-04-05 and the amounts 500.00 + 80.00 = 580.00 come back below as month
            // "Abril" and Total 580.
            Layout("3", "HEADLESS-0000-4000-8000-000000000031|L|31|2023-04-05|EKU9003173C9|ESCUELA KEMPER URGATE|CLI010101AB1|CLIENTE UNO|500.00|80.00|580.00|MXN|I|Clientes");
            CLS_ServerZeroClient.Response response = Execute("GAV 3");

            Assert.Equal("Importación ejecutada correctamente.", response.Description);
            Assert.True(response.OK);
            DataRow row = Maestra("HEADLESS-0000-4000-8000-000000000031").Single();
            Assert.Equal(new object[] { "Abril", "3", 580m }, new[] { row["Mes"], row["Sucursal"], row["Total"] });
        }

        /// <summary>
        /// A second call of the same entry takes its own parameters: GAV 6 after GAV 5 imports
        /// branch 6.
        /// </summary>
        [Fact]
        public void SecondCallOfTheSameEntryImportsItsOwnBranch()
        {
            Layout("5", "HEADLESS-0000-4000-8000-000000000051|L|51|2023-04-05|EKU9003173C9|ESCUELA KEMPER URGATE|CLI010101AB1|CLIENTE UNO|100.00|16.00|116.00|MXN|I|Clientes");
            Layout("6", "HEADLESS-0000-4000-8000-000000000061|L|61|2023-04-05|EKU9003173C9|ESCUELA KEMPER URGATE|CLI010101AB1|CLIENTE UNO|200.00|32.00|232.00|MXN|I|Clientes");
            // One instance serves both calls, so a parameter kept from GAV 5 would show up as
            // branch 5 in the second import.
            CLS_Execute execute = new CLS_Execute();
            using (Sql.UseConfig())
            {
                Assert.True(execute.ExecuteOption(Guid.NewGuid().ToString(), "headless Clave.16 GAV 5", Sql.Folder).OK);
                Assert.True(execute.ExecuteOption(Guid.NewGuid().ToString(), "headless Clave.16 GAV 6", Sql.Folder).OK);
            }

            Assert.Equal("6", Maestra("HEADLESS-0000-4000-8000-000000000061").Single()["Sucursal"]);
        }

        /// <summary>
        /// ZSU asks SAT's status service (its stand-in) for the CFDI of the months asked, writes
        /// each answer into the master book and the CSV of the folder given.
        /// </summary>
        [Fact]
        public void StatusUpdateWritesSatsAnswerIntoTheBooks()
        {
            // The invoice date is one month before today, so it moves with the run date and stays
            // within the recent months ZSU is asked about.
            string month = DateTime.Today.AddMonths(-1).ToString("yyyy-MM-dd"), folder = Directory.CreateDirectory(Path.Combine(Sql.Folder, "zsu")).FullName;
            Layout("4", string.Format("HEADLESS-0000-4000-8000-000000000041|L|41|{0}|EKU9003173C9|ESCUELA KEMPER URGATE|CLI010101AB1|CLIENTE UNO|100.00|16.00|116.00|MXN|I|Clientes", month),
                string.Format("HEADLESS-0000-4000-8000-000000000042|L|42|{0}|EKU9003173C9|ESCUELA KEMPER URGATE|CLI010101AB1|CLIENTE UNO|200.00|32.00|232.00|MXN|I|Clientes", month));
            Assert.True(Execute("GAV 4").OK);
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            using (CLS_ConsultaCFDIServer sat = new CLS_ConsultaCFDIServer(port, new Dictionary<string, string[]> { { "HEADLESS-0000-4000-8000-000000000041", new[] { "Cancelado", "Cancelable sin aceptación", "Cancelado sin aceptación" } } }))
            {
                sat.Start();
                // The address the user sets in the program's configuration (ConsultaCFDIService).
                ApplicationSettingsBase settings = (ApplicationSettingsBase)typeof(CLS_Guardata).Assembly.GetType("LORVAVEX.MINETRA.Satelites.Guardata.Core.My.MySettings").GetProperty("Default").GetValue(null);
                // The old address is kept so the finally block can restore it for later tests in
                // the same process.
                object address = settings["ConsultaCFDIService"];
                settings["ConsultaCFDIService"] = sat.Url;
                try
                {
                    using (Sql.UseConfig())
                    {
                        CLS_ServerZeroClient.Response response = new CLS_Execute().ExecuteOption(Guid.NewGuid().ToString(), "headless Clave.16 ZSU 2 " + folder, Sql.Folder);
                        Assert.Equal("El proceso de actualización se realizó correctamente.", response.Description);
                        Assert.True(response.OK);
                        Assert.Equal("HDJ", GLOBAL.gUsuario.Iniciales);
                    }
                }
                finally
                {
                    settings["ConsultaCFDIService"] = address;
                }
            }
            DataRow cancelled = Maestra("HEADLESS-0000-4000-8000-000000000041").Single(), unknown = Maestra("HEADLESS-0000-4000-8000-000000000042").Single();
            Assert.Equal(new object[] { "Cancelado", 1m, DBNull.Value, DBNull.Value }, new[] { cancelled["EstatusSAT"], cancelled["Cancelado"], unknown["EstatusSAT"], unknown["Cancelado"] });
            // The CSV is named after today's date, e.g. 20240315.csv. Each line starts with the
            // UUID and ends with the status and the outcome.
            string[] csv = File.ReadAllLines(Path.Combine(folder, DateTime.Now.ToString("yyyyMMdd") + ".csv"));
            Assert.Contains(csv, line => line.StartsWith("HEADLESS-0000-4000-8000-000000000041,") && line.EndsWith(",Cancelado,Estatus actualizado"));
            Assert.Contains(csv, line => line.StartsWith("HEADLESS-0000-4000-8000-000000000042,") && line.EndsWith(",No Encontrado,No encontrado"));
        }

        /// <summary>
        /// Writes the layout lines in the folder of the branch, in a project where the module's
        /// install ran (once per server).
        /// </summary>
        private void Layout(string Branch, params string[] Lines)
        {
            lock (Installed)
            {
                // Add returns false for a folder already listed, so only the first caller runs the
                // install. The lock keeps parallel callers from both running it.
                if (Installed.Add(Sql.Folder))
                {
                    Sql.AddUser("HDJ", "headless", "Clave.16", "Usuario de ServerZero");
                    using (Sql.UseConfig())
                    {
                        GLOBAL.CONFIG.Read();
                        // The CONN_STRING_* values are set from the connection strings that Read
                        // just loaded from the fixture's configuration, before the install runs.
                        GLOBAL.CONFIG.CONN_STRING_BOOK = GLOBAL.CONFIG.SystemConnectionString;
                        GLOBAL.CONFIG.CONN_STRING_PASS = GLOBAL.CONFIG.PassConnectionString;
                        GLOBAL.CONFIG.CONN_STRING_SIST = GLOBAL.CONFIG.EstuderConnectionString;
                        Assert.Equal(1, new CLS_Guardata().ExecuteAssemblyBookStructure());
                    }
                }
            }
            string folder = Directory.CreateDirectory(Path.Combine(Sql.Folder, CLS_ImportLayoutTxt.LayoutFolderName, Branch)).FullName;
            File.WriteAllLines(Path.Combine(folder, "ventas.txt"), Lines);
        }

        private CLS_ServerZeroClient.Response Execute(string Option)
        {
            using (Sql.UseConfig())
            {
                return new CLS_Execute().ExecuteOption(Guid.NewGuid().ToString(), "headless Clave.16 " + Option, Sql.Folder);
            }
        }

        private List<DataRow> Maestra(string Uuid)
        {
            string connection = Sql.ConnectionString(CLS_SqlServerFixture.DbSystem);
            // The physical name of gMaestra's table comes from CLS_MAESTRA. Rows with NUM_DOC 0
            // are left out, and the UUID is passed as a parameter.
            return SqlHelper.ExecuteDatatableWithParameters(string.Format("SELECT * FROM [{0}] WHERE NUM_DOC > 0 AND UUID = @Uuid", new CLS_MAESTRA { ConnectionString = connection }.GetHeaderTableName("gMaestra")),
                connection, new SqlParameter("@Uuid", Uuid)).Rows.Cast<DataRow>().ToList();
        }
    }
}
