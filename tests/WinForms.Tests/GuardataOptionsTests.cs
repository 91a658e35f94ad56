using System;
using System.Collections.Generic;
using System.Linq;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Classes;
using Xunit;

namespace WinForms.Tests
{
    /// <summary>
    /// Guardata.exe's option codes run through CLS_Execute, as Start hands them the option and
    /// its parameters: each opens its screen (closed once it shows, with any message before it).
    /// </summary>
    public class GuardataOptionsTests
    {
        private static List<string> Run(string Option, params string[] Parameters)
        {
            CLS_Execute execute = new CLS_Execute { OptionKey = Option, ParameterList = Parameters.ToList() };
            return GuardataScreensTests.WhileClosingForms(() => execute.Options(Option));
        }

        [Theory]
        [InlineData("GAB", "Importación de xml", "2")]
        [InlineData("GBL", "Importación de xml", "0", "1")]
        [InlineData("GIM", "Importación de xml multiempresa", "false", "3")]
        [InlineData("GBD", "Importación masiva de xml", "2")]
        [InlineData("GAD", "Comprobantes importados")]
        [InlineData("SINF_GUARDATA", "Comprobantes de Guardata", "7", "Data Source=127.0.0.1")]
        [InlineData("GJM", "Migración de Bases de Datos")]
        [InlineData("GJR", "Actualización de estatus de CFDIs")]
        public void OptionOpensItsScreen(string Option, string Title, params string[] Parameters)
        {
            Assert.Contains(Run(Option, Parameters), text => text.StartsWith(Title));
        }

        /// <summary>
        /// An option that lacks its parameters opens nothing and says so; an option the program
        /// does not know only says so.
        /// </summary>
        [Theory]
        [InlineData("SINF_GRUPOS", "GUARDATA.EXE: Opción [SINF_GRUPOS], no recibí parámetros completos.")]
        [InlineData("GBL", "No se recibieron los parámetro correcto: <0-Normal, 1-Automático> <ServerConfigId>")]
        [InlineData("XYZ", "No existe la opción XYZ en Guardata.")]
        public void AnOptionWithoutWhatItNeedsOnlySaysSo(string Option, string Message)
        {
            Assert.Equal(Message, Assert.Single(Run(Option)).Split('|')[1]);
        }

        /// <summary>
        /// GKE re-verifies the XML of a report's CFDI only once it has the report's name.
        /// </summary>
        [Fact]
        public void RectificationWithoutTheReportIsRefused()
        {
            Exception error = null;
            List<string> closed = GuardataScreensTests.WhileClosingForms(() => error = Record.Exception(() => new CLS_Execute().Options("GKE")));
            Assert.Single(closed);
            Assert.Equal("Options: PerformRectificateCFDIbyXML: Cantidad de parametros incorrecto.", error.Message);
        }
    }
}
