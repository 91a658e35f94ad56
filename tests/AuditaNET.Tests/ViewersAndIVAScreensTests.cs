using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.VisoresSAT;
using Xunit;

namespace AuditaNET.Tests
{
    /// <summary>
    /// The SAT viewers (ANRU) and the IVA screens (ANRX, ANRY, ANRZ), opened from their option codes
    /// through CLS_Execute.Options and closed once they show (with the messages before them), and
    /// the parameter rules of those options. ANRU's values each end in a lone "|" token, as the
    /// option rebuilds them (a value may hold spaces).
    /// </summary>
    public class ViewersAndIVAScreensTests
    {
        /// <summary>
        /// Runs the option, closing each form it shows (the newest first) once its loading thread
        /// is done; returns the forms closed.
        /// </summary>
        private static List<Form> Run(string Option, params string[] Parameters)
        {
            CLS_Execute execute = new CLS_Execute { OptionKey = Option, ParameterList = Parameters.ToList() };
            List<Form> closed = new List<Form>();
            using (System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 300 })
            {
                closer.Tick += (sender, e) =>
                {
                    Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => !(f is DevExpress.XtraWaitForm.WaitForm));
                    if (top == null || Screens.Loading(top)) return;
                    closed.Add(top);
                    top.Close();
                };
                closer.Start();
                execute.Options(Option);
            }
            return closed;
        }

        [Theory]
        [InlineData("ANRU", "xANC140010", "General", "|", "2024", "|")]
        public void ViewersAndIVAOpenTheirScreen(string Option, string Screen, params string[] Parameters)
        {
            Assert.Contains(Run(Option, Parameters), f => f.GetType().Name == Screen);
        }

        /// <summary>
        /// The issuer/receiver viewer ("Comprobantes" to the option) gets its year, direction, CFDI
        /// type and regime (a value of two words) and is the one the viewer navigates for.
        /// </summary>
        [Fact]
        public void ComprobantesViewerGetsItsValues()
        {
            xANC140010 viewer = Run("ANRU", "Comprobantes", "|", "2023", "|", "Recibidas", "|", "Egreso", "|", "Personas", "Morales", "|").OfType<xANC140010>().Single();
            Assert.Equal(CLS_VisoresSATDataInfo.TipoVisorEnum.EmisorReceptor, viewer.TipoVisor);
            Assert.Equal(2023, viewer.Ejercicio);
            Assert.Equal(CLS_VisoresSATDataInfo.FacturaDireccionEnum.Recibidas, viewer.FacturaDireccion);
            Assert.Equal(CLS_VisoresSATDataInfo.CFDITipoEnum.Egreso, viewer.CFDITipo);
            Assert.Equal("Personas Morales", viewer.Regimen);
        }

        /// <summary>
        /// A placeholder keeps its place: the year's (&EJERCICIO) becomes this year and the values
        /// after it stay where they were.
        /// </summary>
        [Fact]
        public void ComprobantesViewerTakesThePlaceholderInItsPlace()
        {
            xANC140010 viewer = Run("ANRU", "Comprobantes", "|", "&EJERCICIO", "|", "Recibidas", "|", "Egreso", "|", "Todos", "|").OfType<xANC140010>().Single();
            Assert.Equal(System.DateTime.Now.Year, viewer.Ejercicio);
            Assert.Equal(CLS_VisoresSATDataInfo.FacturaDireccionEnum.Recibidas, viewer.FacturaDireccion);
            Assert.Equal(CLS_VisoresSATDataInfo.CFDITipoEnum.Egreso, viewer.CFDITipo);
        }

        /// <summary>
        /// A viewer, direction or parameter count the option does not take is said in a message and
        /// no screen opens.
        /// </summary>
        [Theory]
        [InlineData("ANRU", "Tipo Visor (Otro) no existe!", "Otro", "|")]
        [InlineData("ANRU", "Factura Direccion (Todas) no existe!", "Comprobantes", "|", "2024", "|", "Todas", "|", "Ingreso", "|", "Todos", "|")]
        [InlineData("ANRX", "Cantidad incorrecta de parámetros, se espera Año", "2024", "1")]
        [InlineData("ANRZ", "Cantidad incorrecta de parámetros, se espera Año y Mes", "2024", "1", "1")]
        public void WrongParametersAreRefused(string Option, string Text, params string[] Parameters)
        {
            Assert.Equal(new[] { Text }, Run(Option, Parameters).Select(f => Screens.Message(f) as string));
        }
    }
}
