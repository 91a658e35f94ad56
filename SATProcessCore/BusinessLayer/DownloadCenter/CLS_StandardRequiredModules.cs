/*
 * Adds the standard pairs of document key and required module to a book dataset when they are
 * missing, then submits the table with a single Update call. Each pair is checked with
 * DataTable.Select on both columns. Running it again therefore adds nothing for pairs already
 * present in the loaded rows.
 */
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using SATProcessCore.BusinessLayer.DownloadCenter.Interfaces;
using System;
using System.Linq;
using System.Data;


namespace SATProcessCore.BusinessLayer.DownloadCenter
{
    /// <summary>
    /// Holds an IRequiredModules reference, which the parameterless constructor leaves null.
    /// </summary>
    public class CLS_StandardRequiredModules
    {
        #region Properties

        /// <summary>
        /// Set only by the first constructor.
        /// </summary>
        public IRequiredModules RequiredModules;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        /// <param name="RequiredModules"></param>
        public CLS_StandardRequiredModules(IRequiredModules RequiredModules)
        {
            this.RequiredModules = RequiredModules;
        }

        /// <summary>
        /// Constructor por default
        /// </summary>
        public CLS_StandardRequiredModules()
        {

        }

        #endregion

        #region Methods

        /// <summary>
        /// Ten fixed pairs across six document keys are handled with the same pattern: a row is
        /// added only when Select finds zero matches. Any exception is rewrapped with the method
        /// name as a prefix, keeping only its message.
        /// </summary>
        public void CreateRequiredModulesDefault()
        {
            try
            {
                // The dataset is built from the name "RequiredModules" and the filter "num_doc >
                // 0"; the presence checks below only see rows that are in HeaderTable after this
                // construction.
                CLS_BookDataset BookDataset = new
                 CLS_BookDataset("RequiredModules", "num_doc > 0");

                // Select returns the rows matching both column values, and an empty array means
                // the pair is absent.
                if (BookDataset.HeaderTable.Select("DocumentKey = 'CD_METADATOS' AND " +
                    "ModuleName = 'AuditaNET'").Length == 0)
                {
                    // NewRow takes the table's schema; only the two key columns are filled, and
                    // the rest keep their column defaults.
                    DataRow _row = BookDataset.HeaderTable.NewRow();
                    _row["DocumentKey"] = "CD_METADATOS";
                    _row["ModuleName"] = "AuditaNET";
                    BookDataset.HeaderTable.Rows.Add(_row);
                }

                if (BookDataset.HeaderTable.Select("DocumentKey = 'CD_METADATOS' AND " +
                    "ModuleName = 'Infosatchk'").Length == 0)
                {
                    DataRow _row = BookDataset.HeaderTable.NewRow();
                    _row["DocumentKey"] = "CD_METADATOS";
                    _row["ModuleName"] = "Infosatchk";
                    BookDataset.HeaderTable.Rows.Add(_row);
                }

                // CD_CFDI needs three modules, each checked on its own so that only the missing
                // ones are added.
                if (BookDataset.HeaderTable.Select("DocumentKey = 'CD_CFDI' AND " +
                    "ModuleName = 'AuditaNET'").Length == 0)
                {
                    DataRow _row = BookDataset.HeaderTable.NewRow();
                    _row["DocumentKey"] = "CD_CFDI";
                    _row["ModuleName"] = "AuditaNET";
                    BookDataset.HeaderTable.Rows.Add(_row);
                }

                if (BookDataset.HeaderTable.Select("DocumentKey = 'CD_CFDI' AND " +
                   "ModuleName = 'CancelaNET'").Length == 0)
                {
                    DataRow _row = BookDataset.HeaderTable.NewRow();
                    _row["DocumentKey"] = "CD_CFDI";
                    _row["ModuleName"] = "CancelaNET";
                    BookDataset.HeaderTable.Rows.Add(_row);
                }

                if (BookDataset.HeaderTable.Select("DocumentKey = 'CD_CFDI' AND " +
                    "ModuleName = 'Infosatchk'").Length == 0)
                {
                    DataRow _row = BookDataset.HeaderTable.NewRow();
                    _row["DocumentKey"] = "CD_CFDI";
                    _row["ModuleName"] = "Infosatchk";
                    BookDataset.HeaderTable.Rows.Add(_row);
                }

                // The next two keys each need a single module, and it is the same one for both.
                if (BookDataset.HeaderTable.Select("DocumentKey = 'CD_SITUACION_FISCAL' AND " +
                    "ModuleName = 'BuzonTributario'").Length == 0)
                {
                    DataRow _row = BookDataset.HeaderTable.NewRow();
                    _row["DocumentKey"] = "CD_SITUACION_FISCAL";
                    _row["ModuleName"] = "BuzonTributario";
                    BookDataset.HeaderTable.Rows.Add(_row);
                }

                if (BookDataset.HeaderTable.Select("DocumentKey = 'CD_OPINION_DE_CUMPLIMIENTO' AND " +
                    "ModuleName = 'BuzonTributario'").Length == 0)
                {
                    DataRow _row = BookDataset.HeaderTable.NewRow();
                    _row["DocumentKey"] = "CD_OPINION_DE_CUMPLIMIENTO";
                    _row["ModuleName"] = "BuzonTributario";
                    BookDataset.HeaderTable.Rows.Add(_row);
                }

                // CD_VERIFICACION_CANCELADOS needs two modules, checked separately like the pairs
                // above.
                if (BookDataset.HeaderTable.Select("DocumentKey = 'CD_VERIFICACION_CANCELADOS' AND " +
                    "ModuleName = 'AuditaNET'").Length == 0)
                {
                    DataRow _row = BookDataset.HeaderTable.NewRow();
                    _row["DocumentKey"] = "CD_VERIFICACION_CANCELADOS";
                    _row["ModuleName"] = "AuditaNET";
                    BookDataset.HeaderTable.Rows.Add(_row);
                }

                if (BookDataset.HeaderTable.Select("DocumentKey = 'CD_VERIFICACION_CANCELADOS' AND " +
                    "ModuleName = 'Infosatchk'").Length == 0)
                {
                    DataRow _row = BookDataset.HeaderTable.NewRow();
                    _row["DocumentKey"] = "CD_VERIFICACION_CANCELADOS";
                    _row["ModuleName"] = "Infosatchk";
                    BookDataset.HeaderTable.Rows.Add(_row);
                }

                // This is the last pair; CD_VISORES needs one module.
                if (BookDataset.HeaderTable.Select("DocumentKey = 'CD_VISORES' AND " +
                    "ModuleName = 'AuditaNET'").Length == 0)
                {
                    DataRow _row = BookDataset.HeaderTable.NewRow();
                    _row["DocumentKey"] = "CD_VISORES";
                    _row["ModuleName"] = "AuditaNET";
                    BookDataset.HeaderTable.Rows.Add(_row);
                }

                // Called once after all checks, so if any earlier step throws, this line is never
                // reached and none of the rows added by this call are submitted.
                BookDataset.Update();

            }
            catch (Exception ex)
            {
                // The message is prefixed with the method name, e.g.
                // "CreateRequiredModulesDefault: ...", and only the original message text is
                // carried into the new exception.
                throw new Exception("CreateRequiredModulesDefault: " + ex.Message);
            }
        }

        #endregion
    }


}
