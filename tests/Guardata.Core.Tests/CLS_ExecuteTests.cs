using System;
using System.Data;
using System.IO;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.Classes;
using Xunit;

namespace Guardata.Core.Tests
{
    /// <summary>
    /// The headless entry that ServerZero calls: its CSV output and the checks of its arguments.
    /// </summary>
    public class CLS_ExecuteTests
    {
        [Fact]
        public void Save2CsvFile_WritesHeaderAndQuotedValues()
        {
            var table = new DataTable();
            table.Columns.Add("UUID");
            table.Columns.Add("Estatus");
            table.Columns.Add("Mensaje");
            table.Rows.Add("5A3B1C2D-0000-4000-8000-000000000001", "Cancelado", "Estatus actualizado");
            table.Rows.Add("5A3B1C2D-0000-4000-8000-000000000002", DBNull.Value, "dice \"no\", otra vez");
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            try
            {
                Assert.Equal(0, new CLS_Execute().Save2CsvFile(table, file, false));

                // DBNull becomes an empty field. A value with a comma or quote is quoted, with its
                // quotes doubled, while plain values stay bare.
                Assert.Equal(new[]
                {
                    "UUID,Estatus,Mensaje",
                    "5A3B1C2D-0000-4000-8000-000000000001,Cancelado,Estatus actualizado",
                    "5A3B1C2D-0000-4000-8000-000000000002,,\"dice \"\"no\"\", otra vez\""
                }, File.ReadAllLines(file));
            }
            finally
            {
                // Deleted in finally so a failed assertion leaves no temp file.
                File.Delete(file);
            }
        }

        [Fact]
        public void Save2CsvFile_WithoutTableOrFileName_WritesNothing()
        {
            var execute = new CLS_Execute();

            // A null table or an empty file name returns -1.
            Assert.Equal(-1, execute.Save2CsvFile(null, Path.Combine(Path.GetTempPath(), "nada.csv"), true));
            Assert.Equal(-1, execute.Save2CsvFile(new DataTable(), "", true));
            // Export2ExcelFile throws instead of returning a code, with exactly this message.
            Assert.Equal("Save2ExcelFile: No recibí los parámetros completos.", Assert.Throws<Exception>(() => execute.Export2ExcelFile(null, "nada.csv")).Message);
        }

        [Theory]
        [InlineData("", "VerifyParameters: No se recibieron los parámetros necesarios")]
        [InlineData("USUARIO", "VerifyParameters: No se recibieron las credenciales del usuario.")]
        [InlineData("USUARIO CLAVE", "VerifyParameters: No se recibió la opción a ejecutar.")]
        public void ExecuteOption_WithMissingArguments_AnswersNotOk(string Args, string Description)
        {
            // Arguments are space-separated and read in order, and each shorter list stops at the
            // first missing piece with its own message.
            var response = new CLS_Execute().ExecuteOption(Guid.NewGuid().ToString(), Args, Path.GetTempPath());

            Assert.False(response.OK);
            Assert.Equal(Description, response.Description);
        }
    }
}
