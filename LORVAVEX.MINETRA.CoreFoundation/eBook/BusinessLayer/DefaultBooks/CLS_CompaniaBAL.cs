/*
 * Reads a project's company record through the company data layer and builds the company book's
 * structure that a module hands the installer. The constructor takes ConnectionString from the
 * global configuration when it has one, so a caller that targets another database sets it after
 * construction.
 */
using System;
using LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks
{
    /// <summary>
    /// The company of a project's eBook database (the current project's unless ConnectionString is
    /// set).
    /// </summary>
    public class CLS_CompaniaBAL
    {
        /// <summary>
        /// Stays null when the global configuration has no connection string and the caller sets
        /// none.
        /// </summary>
        public string ConnectionString { get; set; }

        public CLS_CompaniaBAL()
        {
            if (PROCNASA.GLOBAL.CONFIG != null && !String.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString)) ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// Null when the project has no company recorded.
        /// </summary>
        public CLS_CompaniaInfo GetCompaniaInfo()
        {
            return new CLS_CompaniaDAL(ConnectionString).GetEntityObject();
        }

        /// <summary>
        /// The company's book (eFact_CompanyInfo), for a module's installer: its RFC, name and trade name.
        /// </summary>
        public CLS_BookStructure GetCompanyInfoBookStructure(string AssemblyName)
        {
            CLS_Template_Field_Collection Fields = new CLS_Template_Field_Collection();
            foreach (string Field in new[] { CLS_CompaniaInfo.FieldNames.Rfc, CLS_CompaniaInfo.FieldNames.RazonSocial, CLS_CompaniaInfo.FieldNames.NombreComercial })
            {
                // Fields.Count is read before each Add, so the fields stack down one column: Rfc
                // gets Coord_Y 30, BaseField 2 and TabIndex 4, the next 55, 3 and 8, the last 80,
                // 4 and 12.
                Fields.Add(new CLS_Template_Fields
                {
                    SectionType = 'E', FieldType = "TEXTO", FieldName = Field, Description = Field, Coord_X = 5, Coord_Y = 30 + 25 * Fields.Count,
                    BaseField = Fields.Count + 2, Width = 112, ActualizaChecka = true, TabIndex = 4 * (Fields.Count + 1), Length = Field == CLS_CompaniaInfo.FieldNames.Rfc ? 13 : 500
                });
            }
            CLS_BookInfo Book = new CLS_BookInfo { Name = CLS_CompaniaDAL.BookName, Description = "Datos de la empresa", IsForModule = true };
            return new CLS_BookStructure(AssemblyName, Book, "Datos de la empresa", new CLS_Template { Version = "1.0.0.0", Description = CLS_CompaniaDAL.BookName, Fields = Fields });
        }
    }
}
