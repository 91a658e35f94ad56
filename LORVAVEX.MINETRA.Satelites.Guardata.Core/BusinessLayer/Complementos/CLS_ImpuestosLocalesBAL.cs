using System;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Complementos
{
    /// <summary>
    /// The book of the local taxes complement (implocal:ImpuestosLocales) of each CFDI: its totals
    /// of local withholdings and transfers, linked to the CFDI by IdgMaestra. A satellite with
    /// its own book overrides NameBook.
    /// </summary>
    public class CLS_ImpuestosLocalesBAL
    {
        public const string TemplateVersion = "1.0.0.0";
        public const string BookName = "ImpuestoLocales";

        public virtual string NameBook()
        {
            return BookName;
        }

        /// <summary>
        /// The book under the name NameBook gives, with status Busy, for the module's installer.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            try
            {
                return GetBookStructure(AssemblyName, NameBook(), "Almacena el complemento de impuestos locales de los CFDI", GetTemplateFields());
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetBookStructure: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Header fields ('E') IdgMaestra, UUID, Version, TotaldeRetenciones and TotaldeTraslados;
        /// the totals keep the attribute names of the complement.
        /// </summary>
        public CLS_Template_Field_Collection GetTemplateFields()
        {
            var Fields = new CLS_Template_Field_Collection();
            Fields.Add(TemplateField(Fields.Count, "NUMERO", "IdgMaestra", "Id del comprobante", 10));
            Fields.Add(TemplateField(Fields.Count, "TEXTO", "UUID", "UUID del comprobante", 36));
            Fields.Add(TemplateField(Fields.Count, "TEXTO", "Version", "Version", 10));
            Fields.Add(TemplateField(Fields.Count, "NUMERO", "TotaldeRetenciones", "Total de retenciones locales", 18));
            Fields.Add(TemplateField(Fields.Count, "NUMERO", "TotaldeTraslados", "Total de traslados locales", 18));
            return Fields;
        }

        /// <summary>
        /// A book of the local taxes complement, as the three books of this complement describe
        /// theirs.
        /// </summary>
        internal static CLS_BookStructure GetBookStructure(string AssemblyName, string Name, string Description, CLS_Template_Field_Collection Fields)
        {
            var BookDescription = new CLS_BookInfo
            {
                Name = Name,
                Description = Description,
                IsForModule = true,
                Status = CLS_BookInfo.eStatus.Busy
            };
            var Template = new CLS_Template { Version = TemplateVersion, Description = Name, Fields = Fields };
            return new CLS_BookStructure(AssemblyName, BookDescription, Description, Template);
        }

        /// <summary>
        /// The Index-th header field ('E') of a template, placed 25 units below the one before it
        /// from Y=30, its BaseField counted from 2.
        /// </summary>
        internal static CLS_Template_Fields TemplateField(int Index, string FieldType, string FieldName, string Description, int Length)
        {
            return new CLS_Template_Fields
            {
                SectionType = 'E',
                FieldType = FieldType,
                FieldName = FieldName,
                Description = Description,
                Coord_X = 5,
                Coord_Y = 30 + 25 * Index,
                isMandatory = false,
                BaseField = Index + 2,
                Width = 112,
                ActualizaChecka = true,
                TabIndex = 4 * (Index + 1),
                Length = Length
            };
        }
    }
}
