/*
 * Subclasses the Guardata CLS_TrasladosLocalesBAL to report the book name
 * ImpuestosTrasladosLocalesSAT, and at construction keeps a CLS_ImpuestosLocalesDAL, the same
 * data-layer type as its sibling classes use.
 */
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Complementos.ImpLocal;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Complementos.ImpLocal
{
    public class CLS_TrasladosLocalesBAL : LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Complementos.CLS_TrasladosLocalesBAL
    {

        #region Atributos
        CLS_ImpuestosLocalesDAL ImpuestosLocalesDAL;
        public const string BookName = "ImpuestosTrasladosLocalesSAT";


        #endregion

        #region Constructors
        public CLS_TrasladosLocalesBAL()
        {
            ImpuestosLocalesDAL = new CLS_ImpuestosLocalesDAL();
        }

        #endregion
        #region Override functions




        #endregion

        /// <summary>
        /// Replaces the base class's book name with this class's constant.
        /// </summary>
        public override string NameBook()
        {
            return BookName;
        }
    }
}
