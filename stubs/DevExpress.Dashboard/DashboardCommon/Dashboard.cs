// Stands in for DevExpress (DevExpress.DashboardCommon.Dashboard): a dashboard document, kept as the
// XML it was loaded from. The stand-in reads from it the data sources (DataSources: each element's
// ComponentName and Name) whose data its viewer shows.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace DevExpress.DashboardCommon
{
    public class Dashboard
    {
        private XDocument Document = new XDocument(new XElement("Dashboard", new XElement("DataSources")));

        public void LoadFromXml(Stream Stream)
        {
            Document = XDocument.Load(Stream);
        }

        public XDocument SaveToXDocument()
        {
            return new XDocument(Document);
        }

        /// <summary>
        /// The data source elements of the document.
        /// </summary>
        internal IEnumerable<XElement> DataSources
        {
            get { return Document.Root?.Element("DataSources")?.Elements() ?? Enumerable.Empty<XElement>(); }
        }
    }
}
