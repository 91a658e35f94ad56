using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    public partial class CLS_AdditionalComponentsBAL
    {
        /// <summary>
        /// Collects in the loaded books (clients, suppliers, employees, products, supplier's
        /// products, employee's concepts; each may be loaded empty, as "1 > 2") the ones the CFDI
        /// file brings that neither the book nor the loaded rows hold, for the screen to show and
        /// save. The origin decides which, as in FillAdditionalBooks; a column the book lacks is
        /// left out.
        /// </summary>
        public void FillAdditionalBooks(string Origen, string FullFileName, ref CLS_BookDataset Clients, ref CLS_BookDataset Suppliers, ref CLS_BookDataset Employees,
            ref CLS_BookDataset Products, ref CLS_BookDataset SupplierProducts, ref CLS_BookDataset EmployeeConcepts)
        {
            // The file is read again here, apart from the import row, so a file that no longer
            // loads throws before any book changes.
            XmlDocument document = new XmlDocument();
            document.Load(FullFileName);
            XmlElement comprobante = document.DocumentElement;
            // Child matches by local name, so the namespace prefix does not matter. A missing
            // Emisor or Receptor gives null, and AddParty then adds nothing.
            XmlElement emisor = Child(comprobante, "Emisor");
            XmlElement receptor = Child(comprobante, "Receptor");
            // An origin other than the three constants adds nothing.
            switch (Origen)
            {
                case CLS_IoXMLBAL.OrigenClientes:
                    AddParty(Clients, receptor);
                    // Client products are keyed by Clave alone. Supplier products also carry the
                    // supplier's RFC, so one Clave can appear once per supplier.
                    AddProducts(Products, comprobante, null);
                    break;
                case CLS_IoXMLBAL.OrigenProveedores:
                    AddParty(Suppliers, emisor);
                    AddProducts(SupplierProducts, comprobante, Attribute(emisor, "Rfc"));
                    break;
                case CLS_IoXMLBAL.OrigenRecibos:
                    AddParty(Employees, receptor);
                    // "*" walks every descendant. The prefix match on the payroll namespace takes
                    // in any of its versions.
                    foreach (XmlElement concepto in comprobante.GetElementsByTagName("*").OfType<XmlElement>()
                        .Where(x => x.NamespaceURI.StartsWith("http://www.sat.gob.mx/nomina") && (x.LocalName == "Percepcion" || x.LocalName == "Deduccion" || x.LocalName == "OtroPago")))
                    {
                        // Keyed by employee RFC, kind and Clave. The Concepto text fills both
                        // Concepto and Descripcion.
                        AddRow(EmployeeConcepts, new Dictionary<string, string> { { "RFC", Attribute(receptor, "Rfc") }, { "Tipo", concepto.LocalName }, { "Clave", concepto.GetAttribute("Clave") } },
                            new Dictionary<string, string> { { "Concepto", concepto.GetAttribute("Concepto") }, { "Descripcion", concepto.GetAttribute("Concepto") } });
                    }
                    break;
            }
        }

        private void AddParty(CLS_BookDataset Book, XmlElement Party)
        {
            if (Party != null)
                AddRow(Book, new Dictionary<string, string> { { "RFC", Attribute(Party, "Rfc") } },
                    new Dictionary<string, string> { { "RazonSocial", Attribute(Party, "Nombre") }, { "NombreComercial", Attribute(Party, "Nombre") }, { "Nombre", Attribute(Party, "Nombre") } });
        }

        private void AddProducts(CLS_BookDataset Book, XmlElement Comprobante, string Rfc)
        {
            XmlElement conceptos = Child(Comprobante, "Conceptos");
            foreach (XmlElement concepto in conceptos == null ? Enumerable.Empty<XmlElement>() : conceptos.ChildNodes.OfType<XmlElement>())
            {
                Dictionary<string, string> keys = new Dictionary<string, string>();
                if (Rfc != null)
                    keys.Add("RFC", Rfc);
                // Clave is NoIdentificacion when present, otherwise ClaveProdServ.
                keys.Add("Clave", Attribute(concepto, "NoIdentificacion") != "" ? Attribute(concepto, "NoIdentificacion") : Attribute(concepto, "ClaveProdServ"));
                AddRow(Book, keys, new Dictionary<string, string> { { "Descripcion", Attribute(concepto, "Descripcion") }, { "ClaveProdServ", Attribute(concepto, "ClaveProdServ") } });
            }
        }

        /// <summary>
        /// Adds a row with the keys and values (those the book has a column for) unless the loaded
        /// rows or the book already hold one with those keys.
        /// </summary>
        private void AddRow(CLS_BookDataset Book, Dictionary<string, string> Keys, Dictionary<string, string> Values)
        {
            if (Book == null)
                return;
            DataTable table = Book.HeaderTable;
            // Only keys the book has a column for count, and null becomes "". If none are left, no
            // row is added.
            Dictionary<string, string> keys = Keys.Where(k => table.Columns.Contains(k.Key)).ToDictionary(k => k.Key, k => k.Value ?? "");
            // Checks the loaded rows first, skipping deleted ones, so a party or product seen
            // twice in one file or batch is added once. The comparison is by string, so a
            // non-string column value never matches.
            if (keys.Count == 0 || table.Rows.Cast<DataRow>().Any(r => r.RowState != DataRowState.Deleted && keys.All(k => string.Equals(r[k.Key] as string, k.Value))))
                return;
            // Only then asks the database, so rows already loaded cost no query.
            if (AdditionalComponentsDAL.ExistsInTable(table.TableName, keys, Book.ConnectionString))
                return;
            DataRow row = table.NewRow();
            // Keys go first, then the values the book has columns for; null values are stored as
            // "".
            foreach (KeyValuePair<string, string> value in keys.Concat(Values.Where(v => table.Columns.Contains(v.Key))))
                row[value.Key] = value.Value ?? "";
            table.Rows.Add(row);
        }
    }
}
