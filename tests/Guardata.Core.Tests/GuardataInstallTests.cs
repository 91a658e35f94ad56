using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.DataAccess;
using Xunit;

namespace Guardata.Core.Tests
{
    /// <summary>
    /// The module's install (CLS_Guardata.ExecuteAssemblyBookStructure) as far as it runs
    /// without SQL Server: the books it hands the book installer, the lookups that keep its menu
    /// and ribbon from being written twice, and its stop when no database is configured.
    /// </summary>
    public class GuardataInstallTests
    {
        private static readonly List<CLS_BookStructure> Books = new CLS_Guardata().GetDefaultBookStruct();

        // Every book is named once, with fields named once each, for the Guardata module.
        [Fact]
        public void BooksAreNamedOnceWithTheirFields()
        {
            Assert.Equal(Books.Count, Books.Select(b => b.BookInfo.Name).Distinct(StringComparer.OrdinalIgnoreCase).Count());
            Assert.All(Books, b =>
            {
                Assert.Equal("Guardata", b.AssemblyName);
                Assert.NotEmpty(b.Template.Fields);
                Assert.Equal(b.Template.Fields.Count, b.Template.Fields.Select(f => f.SectionType + f.FieldName).Distinct(StringComparer.OrdinalIgnoreCase).Count());
            });
        }

        // The books the import and the headless entry write are installed with the columns their
        // data objects write.
        [Theory]
        [InlineData("gMaestra", "UUID", "Origen", "Xml", "Anio", "Cancelado")]
        [InlineData("gComprobanteENC", "IdgMaestra", "CfdiRelacionadoUUID", "Total")]
        [InlineData("gRecibos", "ClaveNomina", "IdComprobante", "TotalPercepciones")]
        [InlineData("ComplementosPagosPago", "OperacionId", "FechaPago", "CertPago", "SelloPago")]
        [InlineData("ComplementosPagosDoctoRelacionado", "OperacionId", "IdDocumento", "ImpPagado")]
        [InlineData("ComplementosPagosImpuestos", "OperacionId", "TotalImpuestosTrasladados")]
        [InlineData("gQRCode", "IdSec", "IdgMaestra", "QRCode")]
        [InlineData("ConceptoEdoCtaCombustible", "IdOperacion", "ValorUnitario")]
        [InlineData("aud_userserie", "Serie", "AsignadoAUsuario")]
        public void WrittenBooksHaveTheirColumns(string Book, params string[] Columns)
        {
            CLS_BookStructure book = Assert.Single(Books, b => b.BookInfo.Name == Book);
            Assert.All(Columns, c => Assert.Contains(book.Template.Fields, f => f.FieldName == c && f.SectionType == 'E'));
        }

        // A menu entry is found by its caption (none without a list; a missing caption matches
        // the entry without one), so a second run updates it instead of adding another.
        [Theory]
        [InlineData("Clientes", 7)]
        [InlineData(null, 9)]
        [InlineData("Proveedores", 0)]
        public void MenuOptionIsFoundByCaption(string Caption, int Id)
        {
            List<CLS_MenuInfo> menus = new List<CLS_MenuInfo> { new CLS_MenuInfo { Id = 7, OptionName = "Clientes" }, new CLS_MenuInfo { Id = 9, OptionName = "" } };
            Assert.Equal(Id, new CLS_Guardata().MenuFindOptionId(Caption, menus));
            Assert.Equal(0, new CLS_Guardata().MenuFindOptionId(Caption, null));
        }

        // A ribbon element is found by program, caption and kind alone (page 0, group 1, item 2).
        [Theory]
        [InlineData("Guardata", "Pagos", 1, 12)]
        [InlineData("Guardata", "Pagos", 2, 0)]
        [InlineData("AuditaNET", "Pagos", 1, 0)]
        public void RibbonElementIsFoundByProgramCaptionAndKind(string ProgramCode, string Caption, int ItemType, int Id)
        {
            DataTable ribbon = new DataTable();
            ribbon.Columns.Add("Id", typeof(int));
            ribbon.Columns.Add("ParentId", typeof(int));
            ribbon.Columns.Add("ProgramCode", typeof(string));
            ribbon.Columns.Add("Description", typeof(string));
            ribbon.Columns.Add("ItemType", typeof(int));
            ribbon.Rows.Add(11, 0, "Guardata", "Guardata", 0);
            ribbon.Rows.Add(12, 11, "Guardata", "Pagos", 1);
            var info = new CLS_RibbonConfigurationInfo { ProgramCode = ProgramCode, Descripcion = Caption, ItemType = ItemType };
            Assert.Equal(Id, new CLS_Guardata().RibbonFindElementId(ribbon, info));
            Assert.Equal(0, new CLS_Guardata().RibbonFindElementId(ribbon.Clone(), info));
        }

        // With no database configured the install stops before its first step and reports
        // success, leaving the shared helper without connections.
        [Fact]
        public void WithoutDatabasesInstallStopsBeforeItsSteps()
        {
            string system = GLOBAL.CONFIG.SystemConnectionString, pass = GLOBAL.CONFIG.PassConnectionString, estuder = GLOBAL.CONFIG.EstuderConnectionString;
            GLOBAL.CONFIG.SystemConnectionString = GLOBAL.CONFIG.PassConnectionString = GLOBAL.CONFIG.EstuderConnectionString = null;
            try
            {
                Assert.Equal(1, new CLS_Guardata().ExecuteAssemblyBookStructure());
                Assert.Null(SqlHelper.CHKConnections);
            }
            finally
            {
                GLOBAL.CONFIG.SystemConnectionString = system;
                GLOBAL.CONFIG.PassConnectionString = pass;
                GLOBAL.CONFIG.EstuderConnectionString = estuder;
            }
        }
    }
}
