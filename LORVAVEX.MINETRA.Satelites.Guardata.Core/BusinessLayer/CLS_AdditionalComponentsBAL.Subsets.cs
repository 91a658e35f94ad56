using System.Collections.Generic;
using System.IO;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The catalogs' subsets (where the user gives each client, supplier, product or payroll
    /// concept its accounts), and their filling from the CFDI already in the master book.
    /// </summary>
    public partial class CLS_AdditionalComponentsBAL
    {
        /// <summary>
        /// Fills every catalog with what the CFDI of gMaestra bring and the catalogs lack.
        /// </summary>
        public void FillMissingInformation()
        {
            CLS_gMaestraBAL gMaestraBAL = new CLS_gMaestraBAL();
            // Six flags, all true, one per catalog, so every catalog takes part.
            List<bool> books = new List<bool> { true, true, true, true, true, true };
            foreach (CLS_gMaestraInfo gMaestraInfo in gMaestraBAL.GetEntityObjects())
            {
                // Records without XML are skipped before any file is written.
                if (string.IsNullOrWhiteSpace(gMaestraInfo.XML))
                    continue;
                // The downloaded copy is deleted in finally even when filling throws. The
                // exception still stops the loop for the remaining records.
                string fileName = gMaestraBAL.DownloadXml(gMaestraInfo.XML);
                try
                {
                    FillAdditionalBooks(gMaestraInfo.Origen, fileName, books);
                }
                finally
                {
                    File.Delete(fileName);
                }
            }
        }

        /// <summary>
        /// The subset of a catalog's book, created the first time.
        /// </summary>
        public abstract class CatalogSubset
        {
            protected abstract string BookName { get; }
            protected abstract string Description { get; }

            public CLS_SubsetInfo GetOrCreateDefaultSubset()
            {
                // The subset name is "Guardata_" plus BookName, e.g. "Guardata_eClient"; later
                // calls get the one already there.
                return new CLS_SubSet().GetOrCreateSubset(string.Format("Guardata_{0}", BookName), Description, new CLS_AdditionalComponentsDAL().GetSelectStatement(BookName));
            }
        }

        public class eClient : CatalogSubset
        {
            protected override string BookName { get { return "eClient"; } }
            protected override string Description { get { return "Clientes"; } }
        }

        public class eSupplier : CatalogSubset
        {
            protected override string BookName { get { return "eSupplier"; } }
            protected override string Description { get { return "Proveedores"; } }
        }

        public class eProduct : CatalogSubset
        {
            protected override string BookName { get { return "eProduct"; } }
            protected override string Description { get { return "Ctas contables productos"; } }
        }

        public class eProductSupplier : CatalogSubset
        {
            protected override string BookName { get { return "eProductSupplier"; } }
            protected override string Description { get { return "Ctas contables Prod-Proveedores"; } }
        }

        public class eTrabajador : CatalogSubset
        {
            /// <summary>
            /// The book and subset name here is eEmployee ("Guardata_eEmployee"), not the class
            /// name.
            /// </summary>
            protected override string BookName { get { return "eEmployee"; } }
            protected override string Description { get { return "Trabajadores"; } }
        }

        public class eProductTrabajador : CatalogSubset
        {
            protected override string BookName { get { return "eProductTrabajador"; } }
            protected override string Description { get { return "Ctas contables Per-Ded-Trabajador"; } }
        }
    }
}
