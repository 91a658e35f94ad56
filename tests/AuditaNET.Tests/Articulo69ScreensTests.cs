using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Articulo69;
using Xunit;

namespace AuditaNET.Tests
{
    /// <summary>
    /// The screens of the lists of articles 69 and 69-B (and the suppliers' configuration screen)
    /// opened from their option codes through CLS_Execute.Options, closed once they show, with any
    /// message before them.
    /// </summary>
    public class Articulo69ScreensTests
    {
        /// <summary>
        /// Runs the option, closing each form it shows (the newest first) once its loading thread
        /// is done; returns the forms closed, each with its title and message.
        /// </summary>
        internal static List<Tuple<Form, string>> Run(string Option, params string[] Parameters)
        {
            CLS_Execute execute = new CLS_Execute { OptionKey = Option, ParameterList = Parameters.ToList() };
            List<Tuple<Form, string>> closed = new List<Tuple<Form, string>>();
            using (System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                closer.Tick += (sender, e) =>
                {
                    Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => !(f is DevExpress.XtraWaitForm.WaitForm));
                    if (top == null || Screens.Loading(top)) return;
                    closed.Add(Tuple.Create(top, top.Text + "|" + Screens.Message(top)));
                    top.Close();
                };
                closer.Start();
                execute.Options(Option);
            }
            return closed;
        }

        [Theory]
        [InlineData("ANCJ", "Articulo 69|", "0")]
        [InlineData("ANCJ", "Articulo 69-B|", "1")]
        [InlineData("ANCJ2", "Articulo 69|", "0")]
        [InlineData("ANEL", "Historial de Lista Negra|", "AAA010101AAA")]
        [InlineData("ANRE1", "Conexión DB|", null)]
        public void OptionOpensItsScreen(string Option, string Title, string Parameter)
        {
            List<Tuple<Form, string>> closed = Run(Option, Parameter == null ? new string[0] : new[] { Parameter });
            Assert.Contains(closed, c => c.Item2.StartsWith(Title));
        }

        /// <summary>
        /// ANCJ hands the screen its start by position: article, "START" or not, origin, relation view,
        /// mail and which results are mailed; what is missing keeps the defaults.
        /// </summary>
        [Theory]
        [InlineData(new[] { "1", "NO", "2", "0", "0", "2" }, xANP200111.ArticleType.Articulo69B, xANP200111.AutoStart.No, xANP200111.OriginType.Clients, xANP200111.VerRelacionType.No, false, xANP200111.TypeMail.OnlyNewAndWithoutIncident)]
        [InlineData(new[] { "0", "NO", "1", "1", "1", "9" }, xANP200111.ArticleType.Articulo69, xANP200111.AutoStart.No, xANP200111.OriginType.Suppliers, xANP200111.VerRelacionType.Yes, true, xANP200111.TypeMail.All)]
        [InlineData(new[] { "0" }, xANP200111.ArticleType.Articulo69, xANP200111.AutoStart.No, xANP200111.OriginType.All, xANP200111.VerRelacionType.Yes, true, xANP200111.TypeMail.No)]
        public void Ancj_ParametersSetTheCheck(string[] Parameters, xANP200111.ArticleType Article, xANP200111.AutoStart Auto, xANP200111.OriginType Origin, xANP200111.VerRelacionType Relation, bool Mail, xANP200111.TypeMail JustNew)
        {
            xANP200111 form = (xANP200111)Run("ANCJ", Parameters).Select(c => c.Item1).OfType<xANP200111>().Single();
            Assert.Equal(Article, form.CurrentArticle);
            Assert.Equal(Auto, form.AutoVerify);
            Assert.Equal(Origin, form.Origin);
            Assert.Equal(Relation, form.VerRelacion);
            Assert.Equal(Mail, form.SendMail);
            Assert.Equal(JustNew, form.JustNew);
        }

        /// <summary>
        /// Without the article the checks open nothing; ANEL without the RFC only says so.
        /// </summary>
        [Theory]
        [InlineData("ANCJ", "Se espera el parametro para saber si ejecutar articulo 69 o 69B. Ejemplo: USR PASS ANCJ 0")]
        [InlineData("ANCJ2", "Se espera el parametro para saber si ejecutar articulo 69 o 69B. Ejemplo: USR PASS ANCJ2 0")]
        [InlineData("ANEL", "|No se recibieron todos los parámetros necesarios")]
        public void AnOptionWithoutItsParameterOnlySaysSo(string Option, string Message)
        {
            List<Tuple<Form, string>> closed = null;
            Exception error = Record.Exception(() => closed = Run(Option));
            Assert.EndsWith(Message, error != null ? error.Message : Assert.Single(closed).Item2);
        }
    }
}
