using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using SATProcessCore.DataLayer.Customers;
using SATProcessCore.EntityObjects.Customers;

namespace SATProcessCore.BusinessLayer.Books
{
    /// <summary>
    /// The book Customers of the central database: one document per company (project) with its
    /// configured and calculated billing averages.
    /// </summary>
    public class CLS_BookStructure_Customer
    {
        private const string TemplateVersion = "1.0.0";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            CLS_BookInfo bookInfo = new CLS_BookInfo
            {
                Name = CLS_Customer_DAL.BookName,
                Description = "Clientes (empresas) y su volumen de facturación",
                HeaderTableName = CLS_Customer_DAL.BookName,
                IsForModule = true,
                Status = CLS_BookInfo.eStatus.Busy
            };
            // The template's Description is the book name, while the structure takes the book's
            // description.
            CLS_Template template = new CLS_Template { Version = TemplateVersion, Description = CLS_Customer_DAL.BookName, Fields = GetTemplateFields() };
            return new CLS_BookStructure(AssemblyName, bookInfo, bookInfo.Description, template);
        }

        private static CLS_Template_Field_Collection GetTemplateFields()
        {
            CLS_Template_Field_Collection fields = new CLS_Template_Field_Collection();
            // Each row holds the field name, type, caption and length as text. The length goes
            // through int.Parse, so it must be digits.
            string[,] definition =
            {
                { CLS_Customer_Info.FieldNames.ProjectId, "NUMERO", "Proyecto", "10" },
                { CLS_Customer_Info.FieldNames.Rfc, "TEXTO", "RFC", "13" },
                { CLS_Customer_Info.FieldNames.Nombre, "TEXTO", "Nombre", "255" },
                { CLS_Customer_Info.FieldNames.PromedioConfiguradoEmitido, "NUMERO", "Promedio configurado emitido", "18" },
                { CLS_Customer_Info.FieldNames.PromedioConfiguradoRecibido, "NUMERO", "Promedio configurado recibido", "18" },
                { CLS_Customer_Info.FieldNames.PromedioCalculadoEmitido, "NUMERO", "Promedio calculado emitido", "18" },
                { CLS_Customer_Info.FieldNames.PromedioCalculadoRecibido, "NUMERO", "Promedio calculado recibido", "18" },
                { CLS_Customer_Info.FieldNames.TipoPromedio, "NUMERO", "Tipo de promedio", "2" }
            };
            // Row order sets layout and tab order. Field i sits at Y = 30 + 25·i (the eighth at
            // 205) and gets TabIndex i + 1, so inserting a row shifts every field after it.
            for (int i = 0; i < definition.GetLength(0); i++)
            {
                fields.Add(new CLS_Template_Fields
                {
                    SectionType = 'E',
                    FieldName = definition[i, 0],
                    FieldType = definition[i, 1],
                    Description = definition[i, 2],
                    Length = int.Parse(definition[i, 3]),
                    Coord_X = 5,
                    Coord_Y = 30 + 25 * i,
                    Width = 112,
                    TabIndex = i + 1
                });
            }
            return fields;
        }
    }
}
