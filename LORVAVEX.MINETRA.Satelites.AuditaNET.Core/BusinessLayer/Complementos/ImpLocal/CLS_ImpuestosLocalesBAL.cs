/*
 * Subclasses the Guardata CLS_ImpuestosLocalesBAL to report its own book name, ImpuestoLocalesSAT,
 * and to create a CLS_ImpuestosLocalesDAL in a private field at construction; all other behaviour
 * comes from the base class.
 */
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Complementos.ImpLocal;
using Newtonsoft.Json.Converters;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Complementos.ImpLocal
{
    public class CLS_ImpuestosLocalesBAL : LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Complementos.CLS_ImpuestosLocalesBAL
    {

        #region Atributos
        CLS_ImpuestosLocalesDAL ImpuestosLocalesDAL;
        public const string BookName = "ImpuestoLocalesSAT";


        #endregion

        #region Constructors
        public CLS_ImpuestosLocalesBAL()
        {
            ImpuestosLocalesDAL = new CLS_ImpuestosLocalesDAL();
        }

        #endregion
        #region Override functions


      
        #endregion
        /// <summary>
        /// Replaces the base class's book name with the constant above, returned exactly as
        /// spelled.
        /// </summary>
        public override string NameBook()
        {
            return BookName;
        }
    }
}
