using System;
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;

namespace LORVAVEX.MINETRA.WinForms.eBook
{
    /// <summary>
    /// Opens an OLAP cube of the project: the rows of the report it takes its data from.
    /// </summary>
    public class CLS_OLAPCube
    {
        public int OlapCubeId { get; set; }

        public void PerformOlapCube()
        {
            List<CLS_OLAPCubeInfo> found = new CoreFoundation.eBook.BusinessLayer.InternalBooks.CLS_OLAPCube().FindBy(new CLS_OLAPCubeInfo { Id = OlapCubeId });
            if (found.Count == 0)
            {
                throw new Exception(string.Format("No existe el cubo {0}.", OlapCubeId));
            }
            new CLS_Report().PerformReport(found[0].ReportSourceId, null, 0);
        }
    }
}
