using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraBars;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Classes;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.Classes;
using Xunit;

namespace WinForms.Tests
{
    /// <summary>
    /// Guardata.exe's screens that call the code that does their job, opened from their option
    /// codes through CLS_Execute.Options, and its hand-offs to AuditaNET.exe.
    /// </summary>
    public class GuardataJoinedScreensTests
    {
        /// <summary>
        /// Runs the option, clicking once (when named) the button of the screen it opens, while
        /// WhileClosingForms closes what shows; returns what it closed.
        /// </summary>
        private static List<string> Run(string Option, string Button)
        {
            CLS_Execute execute = new CLS_Execute { OptionKey = Option };
            bool clicked = Button == null;
            EventHandler click = (sender, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault();
                FieldInfo field = form?.GetType().GetField(Button ?? "", BindingFlags.NonPublic | BindingFlags.Instance);
                if (clicked || field == null) return;
                clicked = true;
                ((BarButtonItem)field.GetValue(form)).PerformClick();
            };
            Application.Idle += click;
            try { return GuardataScreensTests.WhileClosingForms(() => execute.Options(Option)); }
            finally { Application.Idle -= click; }
        }

        /// <summary>
        /// The classifications (GAE) and the general configuration (GAI) are read on opening, the
        /// FenreVik import (GJB) runs on Importar: without SQL Server each screen shows the error
        /// the database gives it.
        /// </summary>
        [Theory]
        [InlineData("GAE", null, "Catálogo de Clasificaciones", "xGDC120010_Load: ")]
        [InlineData("GAI", null, "Configuración General", "xGDC140010_Load: ")]
        [InlineData("GJB", "ImportBarButtonItem", "Importación FenreVik", "Importar: ")]
        public void ScreenReachesTheDatabase(string Option, string Button, string Title, string Message)
        {
            Assert.Equal(new[] { "Información|" + Message + "The ConnectionString property has not been initialized.", Title + "|" }, Run(Option, Button));
        }

        /// <summary>
        /// The configuration of the servers of XML (GBK) is that of ExternalTable.xml beside the
        /// program, written there when there is none.
        /// </summary>
        [Fact]
        public void ServerConfigurationIsThatOfExternalTableXml()
        {
            File.Delete(CLS_ExternalTable_Info.DefaultPath);
            try
            {
                Assert.Equal(new[] { "Configuración de servidores de xml|" }, Run("GBK", null));
                Assert.True(File.Exists(CLS_ExternalTable_Info.DefaultPath));
            }
            finally
            {
                File.Delete(CLS_ExternalTable_Info.DefaultPath);
            }
        }

        /// <summary>
        /// In the folder the build puts Guardata.exe in (bin/CONFIGURATION at the root), a hand-off
        /// (EXPORTARXML) starts the AuditaNET.exe beside it with the user and its option.
        /// </summary>
        [Fact]
        public void HandOffStartsAuditaNETBesideGuardata()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
            while (!File.Exists(Path.Combine(root, "Suite.slnx"))) root = Path.GetDirectoryName(root);
            string folder = Path.Combine(root, "bin", Path.GetFileName(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/')));
            string directory = Environment.CurrentDirectory, uuid = Guid.NewGuid().ToString(), started = null;
            CLS_USUARIO user = GLOBAL.gUsuario;
            Environment.CurrentDirectory = folder;
            GLOBAL.gUsuario = new CLS_USUARIO { Login = "USUARIO", Password = "CLAVE" };
            // AuditaNET.exe, without SQL Server, waits on its message: it is stopped once seen.
            Task watcher = Task.Run(() =>
            {
                for (int i = 0; i < 600 && started == null; i++, Thread.Sleep(100))
                    foreach (string process in Directory.GetDirectories("/proc").Where(d => Path.GetFileName(d).All(char.IsDigit)))
                    {
                        string line = "";
                        try { line = File.ReadAllText(Path.Combine(process, "cmdline")).Replace('\0', ' ').Trim(); } catch (IOException) { }
                        if (!line.EndsWith(uuid)) continue;
                        started = line;
                        System.Diagnostics.Process.GetProcessById(int.Parse(Path.GetFileName(process))).Kill();
                    }
            });
            try
            {
                GuardataScreensTests.WhileClosingForms(() => new CLS_Execute { ParameterList = { uuid } }.Options("EXPORTARXML"));
            }
            finally
            {
                Environment.CurrentDirectory = directory;
                GLOBAL.gUsuario = user;
            }
            watcher.Wait();
            Assert.True(File.Exists(Path.Combine(folder, "Guardata.exe")));
            Assert.EndsWith("AuditaNET.exe USUARIO CLAVE EXPORTARXMLPAGOS " + uuid, started);
        }
    }
}
