using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using System.IO;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Complementos;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The master book of the CFDI (gMaestra). A satellite with its own master book derives from
    /// it and sets gMaestraDAL to its data object.
    /// </summary>
    public partial class CLS_gMaestraBAL
    {
        private const string TemplateVersion = "1.0.0.0";

        protected CLS_gMaestraDAL gMaestraDAL;

        public string ConnectionString
        {
            get { return gMaestraDAL.ConnectionString; }
            set { gMaestraDAL.ConnectionString = value; }
        }

        public CLS_gMaestraBAL()
        {
            gMaestraDAL = new CLS_gMaestraDAL();
        }

        public virtual void AltergMaestra()
        {
            gMaestraDAL.AltergMaestra();
        }

        public virtual int Delete(int Id)
        {
            return gMaestraDAL.Delete(Id);
        }

        public virtual bool DesmarcarPoliza(List<string> Ids)
        {
            return gMaestraDAL.DesmarcarPoliza(Ids);
        }

        public virtual bool ExistComprobante(string UUID)
        {
            return gMaestraDAL.ExistComprobante(UUID);
        }

        public virtual List<CLS_gMaestraInfo> GetEntityObjects()
        {
            return gMaestraDAL.GetEntityObjects();
        }

        public virtual CLS_gMaestraInfo GetEntityObjects(int Id)
        {
            return gMaestraDAL.GetEntityObjects(Id);
        }

        public virtual List<CLS_gMaestraInfo> GetEntityObjectsNoContablilizadas()
        {
            return gMaestraDAL.GetEntityObjectsNoContablilizadas();
        }

        /// <summary>
        /// Adds the CFDI (ID 0, inside the caller's transaction when one is given) or writes its
        /// values on its document; returns its ID. The PDF of a Guardata document is attached
        /// apart (ProgramSec GuardataPDF).
        /// </summary>
        public virtual int Save(CLS_gMaestraInfo gMaestraInfo, string FullFileName, CLS_SqlCommandWithTransaction Transaction)
        {
            if (gMaestraInfo == null)
                return 0;
            if (gMaestraInfo.ID > 0)
            {
                gMaestraDAL.Update(gMaestraInfo);
                return gMaestraInfo.ID;
            }
            gMaestraInfo.ID = gMaestraDAL.Insert(gMaestraInfo, gMaestraDAL.FieldName, Transaction);
            return gMaestraInfo.ID;
        }

        /// <summary>
        /// Same, outside any transaction (a CFDI already in the book needs no file name).
        /// </summary>
        public virtual int Save(CLS_gMaestraInfo gMaestraInfo, string FullFileName = "")
        {
            return Save(gMaestraInfo, FullFileName, null);
        }

        /// <summary>
        /// Writes the CFDI's status (cancelled or not, its information) and when it changed.
        /// </summary>
        public virtual int ActualizarFechaCambioEstatus(CLS_gMaestraInfo gMaestraInfo)
        {
            return gMaestraDAL.UpdateEstatus(gMaestraInfo, gMaestraDAL.FieldName);
        }

        /// <summary>
        /// Writes the CFDI's status under the columns of FieldNames; true when the CFDI was there.
        /// </summary>
        public virtual bool CancelOnSatellite(CLS_gMaestraInfo gMaestraInfo, CLS_gMaestraInfo.FieldNames FieldNames)
        {
            return gMaestraDAL.UpdateEstatus(gMaestraInfo, FieldNames ?? gMaestraDAL.FieldName) > 0;
        }

        /// <summary>
        /// The XML of the CFDI with that ID; empty when there is none.
        /// </summary>
        public virtual string GetXML(int Id)
        {
            return gMaestraDAL.GetXML("NUM_DOC", Id);
        }

        /// <summary>
        /// The XML of the CFDI with that UUID; empty when there is none.
        /// </summary>
        public virtual string GetGenericXML(string UUID)
        {
            return gMaestraDAL.GetXML(gMaestraDAL.FieldName.uuid, UUID ?? "");
        }

        /// <summary>
        /// The CFDI with that UUID; null when there is none.
        /// </summary>
        public virtual CLS_gMaestraInfo GetEntityObjectsByUUID(string UUID)
        {
            CLS_gMaestraInfo.FieldNames fields = gMaestraDAL.FieldName;
            return gMaestraDAL.GetByColumn(fields.uuid, UUID ?? "").Rows.Cast<DataRow>().Select(Row => gMaestraDAL.GetEntityObjects(Row, fields)).FirstOrDefault();
        }

        /// <summary>
        /// The CFDI with that UUID read with the columns the caller names (a satellite's layout of
        /// the book); null when there is none.
        /// </summary>
        public virtual CLS_gMaestraInfo GetEntityObjectsByUUID(string UUID, CLS_gMaestraInfo.FieldNames Fields)
        {
            return gMaestraDAL.GetByColumn(Fields.uuid, UUID ?? "").Rows.Cast<DataRow>().Select(Row => gMaestraDAL.GetEntityObjects(Row, Fields)).FirstOrDefault();
        }

        /// <summary>
        /// The CFDI of that origin (Clientes, Proveedores, Recibos de Nómina).
        /// </summary>
        public virtual List<CLS_gMaestraInfo> GetEntityObjects(string Origen)
        {
            CLS_gMaestraInfo.FieldNames fields = gMaestraDAL.FieldName;
            return gMaestraDAL.GetByColumn(fields.Origen, Origen ?? "").Rows.Cast<DataRow>().Select(Row => gMaestraDAL.GetEntityObjects(Row, fields)).ToList();
        }

        /// <summary>
        /// The UUID of the CFDI with that ID; empty when there is none.
        /// </summary>
        public virtual string GetUUIDLByID(string ID)
        {
            CLS_gMaestraInfo gMaestraInfo = GetEntityObjects(Convert.ToInt32(ID));
            return gMaestraInfo == null ? string.Empty : gMaestraInfo.uuid;
        }

        /// <summary>
        /// Writes the CFDI's XML to a new file of the temporary folder; returns its path.
        /// </summary>
        public virtual string DownloadXml(string XML)
        {
            string path = Path.Combine(Path.GetTempPath(), string.Format("{0}.xml", Guid.NewGuid()));
            File.WriteAllText(path, XML ?? string.Empty, Encoding.UTF8);
            return path;
        }

        /// <summary>
        /// The name of the CFDI's output file: OutputFormat with each [COLUMN] (written in upper
        /// case) replaced by that column's value on the CFDI, dates as yyyyMMdd; the UUID when there
        /// is no format or no such CFDI.
        /// </summary>
        public virtual string GetMaestraOutputFileName(CLS_gMaestraInfo gMaestraInfo, string OutputFormat)
        {
            DataTable table = string.IsNullOrEmpty(OutputFormat) ? null : gMaestraDAL.GetByColumn("NUM_DOC", gMaestraInfo.ID);
            if (table == null || table.Rows.Count == 0)
                return gMaestraInfo.uuid;
            string name = OutputFormat;
            foreach (DataColumn column in table.Columns)
            {
                object value = table.Rows[0][column];
                name = name.Replace(string.Format("[{0}]", column.ColumnName.Trim().ToUpper()), (value is DateTime ? ((DateTime)value).ToString("yyyyMMdd") : Convert.ToString(value)).Trim());
            }
            return name;
        }

        /// <summary>
        /// The CFDI of that year and month (its name) in the groupings given (all when none). A
        /// grouping takes the CFDI of its origin and type, as the screens of imported CFDI read it
        /// (xANC110012); one that names neither takes them all.
        /// </summary>
        public virtual List<CLS_gMaestraInfo> GetEntityObjects(int Anio, string Mes, List<int> AgrupacionIds)
        {
            CLS_gMaestraInfo.FieldNames fields = gMaestraDAL.FieldName;
            List<CLS_AgrupacionesInfo> groups = new CLS_AgrupacionesBAL { ConnectionString = ConnectionString }.GetEntityObjects().FindAll(x => AgrupacionIds != null && AgrupacionIds.Contains(x.Id));
            return gMaestraDAL.GetByPeriodo(Anio, Mes).Rows.Cast<DataRow>().Select(Row => gMaestraDAL.GetEntityObjects(Row, fields))
                .Where(x => groups.Count == 0 || groups.Any(g => (string.IsNullOrEmpty(g.Origen) || g.Origen == x.Origen) && (string.IsNullOrEmpty(g.TipoComprobante) || g.TipoComprobante == x.TipoComprobante))).ToList();
        }

        public virtual DataTable GetResumenMensual(int Anio, int Mes, string Origen)
        {
            return gMaestraDAL.GetResumenMensual(Anio, Mes, Origen);
        }

        public virtual DataTable GetRangofechas(string FechaInicial, string FechaFinal, bool MostrarCancelados, string Origen)
        {
            return gMaestraDAL.GetRangofechas(FechaInicial, FechaFinal, MostrarCancelados, Origen);
        }

        public virtual DataTable GetResumenMensualCancelados(int Anio, int Mes, string Origen, string NombreReporte)
        {
            return gMaestraDAL.GetResumenMensualCancelados(Anio, Mes, Origen, NombreReporte);
        }

        public virtual bool CreateAnioMesOrigenIndex()
        {
            return gMaestraDAL.CreateAnioMesOrigenIndex();
        }

        public virtual string BuidQueryAnioMesOrigenIndex()
        {
            return gMaestraDAL.BuidQueryAnioMesOrigenIndex();
        }

        public virtual bool CreateResumenAnualIndex()
        {
            return gMaestraDAL.CreateResumenAnualIndex();
        }

        public virtual string BuildQueryResumenAnualIndex()
        {
            return gMaestraDAL.BuildQueryResumenAnualIndex();
        }

        public virtual bool CreateComprobantesImportadosIndex()
        {
            return gMaestraDAL.CreateComprobantesImportadosIndex();
        }

        public virtual string BuildQueryComprobantesImportadosIndex()
        {
            return gMaestraDAL.BuildQueryComprobantesImportadosIndex();
        }

        public virtual bool CreateComprobantesConPagoIndex()
        {
            return gMaestraDAL.CreateComprobantesConPagoIndex();
        }

        public virtual string BuildQueryComprobantesConPagoIndex()
        {
            return gMaestraDAL.BuildQueryComprobantesConPagoIndex();
        }

        /// <summary>
        /// Header fields of the book: one per column of FieldName that the CFDI record carries, typed
        /// after its value (text, number, date; yes/no as a number); the document number is the
        /// book's own.
        /// </summary>
        public virtual CLS_Template_Field_Collection GetTemplateFieldCollection()
        {
            CLS_Template_Field_Collection Fields = new CLS_Template_Field_Collection();
            CLS_gMaestraInfo.FieldNames Names = gMaestraDAL.FieldName;
            foreach (PropertyInfo Name in typeof(CLS_gMaestraInfo.FieldNames).GetProperties())
            {
                PropertyInfo Value = typeof(CLS_gMaestraInfo).GetProperty(Name.Name);
                if (Value == null || Name.Name == "ID")
                    continue;
                string FieldType = Value.PropertyType == typeof(string) ? "TEXTO" : Value.PropertyType == typeof(DateTime) ? "FECHA" : "NUMERO";
                int Length = Name.Name == "XML" || Name.Name == "Informacion" || Name.Name == "AcuseCancelado" ? 4000 : Value.PropertyType == typeof(string) ? 500 : 100;
                string Column = (string)Name.GetValue(Names);
                Fields.Add(CLS_ImpuestosLocalesBAL.TemplateField(Fields.Count, FieldType, Column, Column, Length));
            }
            return Fields;
        }

        public virtual CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            CLS_BookInfo BookInfo = new CLS_BookInfo
            {
                Name = gMaestraDAL.BookName,
                HeaderTableName = gMaestraDAL.BookName,
                Description = "Tabla maestra de Guardata",
                IsForModule = true
            };
            CLS_Template TemplateInfo = new CLS_Template { Description = gMaestraDAL.BookName, Fields = GetTemplateFieldCollection(), Version = TemplateVersion };
            return new CLS_BookStructure(AssemblyName, BookInfo, "Tabla maestra de Guardata", TemplateInfo);
        }
    }
}
