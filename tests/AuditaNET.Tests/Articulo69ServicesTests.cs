using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FacturakService;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Articulo69;
using Xunit;

namespace AuditaNET.Tests
{
    /// <summary>
    /// The jobs that ask the lists of articles 69 and 69-B of the list services (their stand-in
    /// stubs/FacturakService on 127.0.0.1, the address of the tests' App.config): an RFC's history
    /// (ANEL) and both whole lists to CSV (LNFULL), run from their option codes.
    /// </summary>
    public class Articulo69ServicesTests
    {
        private const string Listas =
            "69|AAA010101AAA|Empresa Uno, SA|Firmes|Moral|2020-01-15|2020-02-01|2020-02-01|2020-02-02|2020-02-03\n" +
            "69|AAA010101AAA|Empresa Uno, SA|Cancelados|Moral|2021-01-15|2021-02-01|2021-02-01|2021-02-02|2021-02-03\n" +
            "69|CCC010101CCC|Empresa Tres|No localizados|Moral|2022-03-01|2022-03-15\n" +
            "69B|AAA010101AAA|Empresa Uno, SA|Presunto|Oficio 500-05-2019|DOF 2019|||2019-05-01|2019-05-10\n" +
            "69B|BBB010101BBB|Empresa Dos|Definitivo|Oficio 1|DOF 1||Oficio 2|2019-05-01|2019-05-10|||2020-01-01|2020-01-10\n";

        /// <summary>
        /// Runs the option with the stand-in serving Listas (none when Listas is null), closing each
        /// form it shows once its loading thread is done (a folder dialog answers Folder); returns
        /// the forms closed, each with its title and message.
        /// </summary>
        private static List<Tuple<Form, string>> Run(string Lista, string Folder, string Option, params string[] Parameters)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, Lista ?? string.Empty);
            CLS_ListasNegrasServer server = new CLS_ListasNegrasServer(CLS_ListasNegrasServer.DefaultPort, file);
            if (Lista != null) server.Start();
            List<Tuple<Form, string>> closed = new List<Tuple<Form, string>>();
            try
            {
                using (System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 200 })
                {
                    closer.Tick += (sender, e) =>
                    {
                        Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => !(f is DevExpress.XtraWaitForm.WaitForm));
                        if (top == null || Screens.Loading(top)) return;
                        if (top.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(top) is FolderBrowserDialog dialog)
                        {
                            dialog.SelectedPath = Folder;
                            top.DialogResult = DialogResult.OK;
                            return;
                        }
                        closed.Add(Tuple.Create(top, top.Text + "|" + Screens.Message(top)));
                        top.Close();
                    };
                    closer.Start();
                    new CLS_Execute { OptionKey = Option, ParameterList = Parameters.ToList() }.Options(Option);
                }
            }
            finally
            {
                server.Dispose();
                File.Delete(file);
            }
            return closed;
        }

        private static DataTable Grid(Form Form, string Name)
        {
            object grid = Form.GetType().GetField(Name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
            return (DataTable)((DevExpress.XtraGrid.GridControl)grid).DataSource;
        }

        /// <summary>
        /// ANEL shows every listing of the RFC in each list, in the order of the changes.
        /// </summary>
        [Fact]
        public void Anel_ShowsTheRfcsHistoryInBothLists()
        {
            xANC290110 form = Run(Listas, null, "ANEL", "AAA010101AAA").Select(c => c.Item1).OfType<xANC290110>().Single();
            Assert.Equal(new[] { "Firmes", "Cancelados" }, Grid(form, "Art69GridControl").Rows.Cast<DataRow>().Select(r => r["Tipo"]));
            Assert.Equal(new[] { "Presunto" }, Grid(form, "Art69BGridControl").Rows.Cast<DataRow>().Select(r => r["Tipo"]));
        }

        /// <summary>
        /// Without an answer from the service ANEL says why, and still shows its screen.
        /// </summary>
        [Fact]
        public void Anel_WithoutTheServiceSaysWhy()
        {
            List<Tuple<Form, string>> closed = Run(null, null, "ANEL", "AAA010101AAA");
            Assert.Contains(closed, c => c.Item2.StartsWith("Error|GetHistory: "));
            Assert.Contains(closed, c => c.Item1 is xANC290110);
        }

        /// <summary>
        /// LNFULL writes both whole lists (each RFC's listing today) to Art69.csv and Art69B.csv in
        /// the folder chosen, the commas of the names taken out.
        /// </summary>
        [Fact]
        public void LnFull_WritesBothListsToCsv()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            try
            {
                List<Tuple<Form, string>> closed = Run(Listas, folder, "LNFULL");
                Assert.Contains(closed, c => c.Item2 == "Informacion|Proceso Completado");
                string[] art69 = File.ReadAllLines(Path.Combine(folder, "Art69.csv"));
                string[] art69B = File.ReadAllLines(Path.Combine(folder, "Art69B.csv"));
                Assert.Equal(new[] { "AAA010101AAA,Empresa Uno SA,Cancelados", "CCC010101CCC,Empresa Tres,No localizados" }, art69.Skip(1).Select(l => string.Join(",", l.Split(',').Take(3))));
                Assert.Equal(new[] { "AAA010101AAA", "BBB010101BBB" }, art69B.Skip(1).Select(l => l.Split(',')[0]));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
