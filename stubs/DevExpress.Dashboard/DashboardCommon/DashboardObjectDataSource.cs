// Stands in for DevExpress (DevExpress.DashboardCommon.DashboardObjectDataSource): a dashboard data
// source whose rows the program hands over when the viewer asks (DataLoading).
using System.Xml.Linq;

namespace DevExpress.DashboardCommon
{
    public class DashboardObjectDataSource
    {
        public DashboardObjectDataSource(string Name, object DataSource)
        {
            this.Name = Name;
            this.DataSource = DataSource;
        }

        public string Name { get; set; }
        public string ComponentName { get; set; } = "";
        public object DataSource { get; set; }

        /// <summary>
        /// The source as a dashboard document holds it: an ObjectDataSource element with its
        /// ComponentName and Name.
        /// </summary>
        public XElement SaveToXml()
        {
            return new XElement("ObjectDataSource", new XAttribute("ComponentName", ComponentName ?? ""), new XElement("Name", Name ?? ""));
        }
    }
}
