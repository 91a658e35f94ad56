using System;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Complementos
{
    /// <summary>
    /// The book of the local transferred taxes (implocal:TrasladosLocales) of each CFDI, one
    /// document per tax, linked to the CFDI by IdgMaestra. TextAlias is the name the user gives
    /// the local tax. A satellite with its own book overrides NameBook.
    /// </summary>
    public class CLS_TrasladosLocalesBAL
    {
        public const string BookName = "ImpuestosTrasladosLocales";

        public virtual string NameBook()
        {
            return BookName;
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            try
            {
                return CLS_ImpuestosLocalesBAL.GetBookStructure(AssemblyName, NameBook(), "Almacena los traslados locales de los CFDI", GetTemplateFields());
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetBookStructure: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Header fields IdgMaestra, UUID, ImpLocTrasladado, TextAlias, TasadeTraslado and Importe.
        /// </summary>
        public CLS_Template_Field_Collection GetTemplateFields()
        {
            var Fields = new CLS_Template_Field_Collection();
            Fields.Add(CLS_ImpuestosLocalesBAL.TemplateField(Fields.Count, "NUMERO", "IdgMaestra", "Id del comprobante", 10));
            Fields.Add(CLS_ImpuestosLocalesBAL.TemplateField(Fields.Count, "TEXTO", "UUID", "UUID del comprobante", 36));
            Fields.Add(CLS_ImpuestosLocalesBAL.TemplateField(Fields.Count, "TEXTO", "ImpLocTrasladado", "Impuesto local trasladado", 100));
            Fields.Add(CLS_ImpuestosLocalesBAL.TemplateField(Fields.Count, "TEXTO", "TextAlias", "Alias del impuesto", 500));
            Fields.Add(CLS_ImpuestosLocalesBAL.TemplateField(Fields.Count, "NUMERO", "TasadeTraslado", "Tasa de traslado", 18));
            Fields.Add(CLS_ImpuestosLocalesBAL.TemplateField(Fields.Count, "NUMERO", "Importe", "Importe", 18));
            return Fields;
        }
    }
}
