using System;
using System.Data;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using Xunit;

namespace Guardata.Core.Tests
{
    /// <summary>
    /// Related-CFDI records (CLS_gCFDIRelacionadoDAL) and fuel-statement concepts
    /// (CLS_ConceptoEdoDeCtaCombustibleDAL), as far as they run without SQL Server.
    /// </summary>
    public class CfdiRelacionadoCombustibleTests
    {
        [Fact]
        public void RelatedCfdiWithoutEBookReadsAndDeletesNothing()
        {
            // With no connection string, reads come back empty and deletes return 0 instead of
            // failing.
            var related = new CLS_gCFDIRelacionadoDAL { ConnectionString = null };
            Assert.Empty(related.GetEntityObjects(7));
            Assert.Equal(0, related.DeleteByOperacionId(7));
        }

        /// <summary>
        /// Builds an unsaved concept row. withRfc false drops the RFC column so the mapper fails
        /// naming it.
        /// </summary>
        private static DataRow FuelConceptRow(bool withRfc = true)
        {
            var table = new DataTable();
            table.Columns.Add("Num_Doc", typeof(int));
            foreach (string column in new[] { "UUID", "Identificador", "RFC", "ClaveEstacion", "TAR", "TipoCombustible", "NoIdentificacion", "Unidad", "NombreCombustible", "FolioOperacion" })
                if (withRfc || column != "RFC") table.Columns.Add(column, typeof(string));
            table.Columns.Add("IdOperacion", typeof(int));
            table.Columns.Add("Fecha", typeof(DateTime));
            foreach (string column in new[] { "Cantidad", "ValorUnitario", "Importe" })
                table.Columns.Add(column, typeof(double));
            // Columns this row does not set stay DBNull, which is why RFC comes back null and
            // ValorUnitario 0.
            DataRow row = table.NewRow();
            row["Num_Doc"] = 12;
            row["UUID"] = "6F1E2D3C-0000-4000-8000-000000000001";
            row["NombreCombustible"] = "Magna";
            row["IdOperacion"] = 40;
            row["Fecha"] = new DateTime(2023, 5, 17, 10, 30, 0);
            row["Cantidad"] = 25.5;
            row["Importe"] = 563.55;
            return row;
        }

        // A stored concept becomes the entity; a NULL column leaves its property at the default.
        [Fact]
        public void FuelConceptRowBecomesEntity()
        {
            // Num_Doc is the column that becomes Id.
            var concept = new CLS_ConceptoEdoDeCtaCombustibleDAL().GetEntityObject(FuelConceptRow());
            Assert.Equal(12, concept.Id);
            Assert.Equal("6F1E2D3C-0000-4000-8000-000000000001", concept.UUID);
            Assert.Equal("Magna", concept.NombreCombustible);
            Assert.Equal(40, concept.IdOperacion);
            Assert.Equal(new DateTime(2023, 5, 17, 10, 30, 0), concept.Fecha);
            Assert.Equal(25.5, concept.Cantidad);
            Assert.Equal(563.55, concept.Importe);
            Assert.Null(concept.RFC);
            Assert.Equal(0, concept.ValorUnitario);
        }

        // Every failure carries the data layer's prefix and the method that failed.
        [Theory]
        [InlineData("GetEntityObject", "No recibí los datos para llenar el objeto entidad.")]
        [InlineData("GetEntityObject", "RFC")]
        [InlineData("Insert", "No recibí el parámetro correcto.")]
        [InlineData("Update", "No recibí el parámetro correcto.")]
        public void FuelConceptFailuresNameTheMethod(string method, string reason)
        {
            var concepts = new CLS_ConceptoEdoDeCtaCombustibleDAL();
            // The reason picks the call: "RFC" maps the row without that column, while the other
            // GetEntityObject case maps a null row.
            Action call = method == "Insert" ? () => concepts.Insert(null)
                : method == "Update" ? () => concepts.Update(null)
                : reason == "RFC" ? () => concepts.GetEntityObject(FuelConceptRow(withRfc: false))
                : (Action)(() => concepts.GetEntityObject((DataRow)null));
            var error = Assert.Throws<Exception>(call);
            // Messages start with this exact prefix, then the method name and ": ".
            Assert.StartsWith("CLS_ConceptoEstadoDeCuentaCombustibleDAL." + method + ": ", error.Message);
            Assert.Contains(reason, error.Message);
        }
    }
}
