using System;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess
{
    /// <summary>
    /// Campos de encabezado de las plantillas de los books del proceso de solicitudes SAT, en la
    /// disposición de CLS_Verificacion_BAL: uno bajo otro cada 21 puntos desde 5, TabIndex de 4 en 4.
    /// </summary>
    internal static class CLS_SATWSBookFields
    {
        /// <summary>
        /// Cada campo es "Nombre,Descripción,Tipo,Longitud" (tipo TEXTO, NUMERO, FECHA o SINO;
        /// longitud 0 para la de su tipo).
        /// </summary>
        public static CLS_Template_Field_Collection Header(params string[] Fields)
        {
            CLS_Template_Field_Collection collection = new CLS_Template_Field_Collection();
            for (int i = 0; i < Fields.Length; i++)
            {
                string[] field = Fields[i].Split(',');
                int length = Convert.ToInt32(field[3]);
                collection.Add(new CLS_Template_Fields
                {
                    SectionType = 'E',
                    FieldName = field[0],
                    Description = field[1],
                    FieldType = field[2],
                    Length = length,
                    Coord_X = 5,
                    Coord_Y = 5 + 21 * i,
                    Width = length > 100 ? 250 : 112,
                    TabIndex = 4 * i
                });
            }
            return collection;
        }
    }
}
