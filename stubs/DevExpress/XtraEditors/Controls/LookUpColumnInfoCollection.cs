// Stands in for DevExpress (DevExpress.XtraEditors.Controls.LookUpColumnInfoCollection).
using System.Collections.Generic;

namespace DevExpress.XtraEditors.Controls
{
    public class LookUpColumnInfoCollection : List<LookUpColumnInfo>
    {
    }
}
