/*
 * Serves schedule records for document types through a business layer whose members mostly forward
 * to one data-access object, which is created in the constructor and owns the connection string.
 * Save chooses between insert and update from the record's Id. The recurring-documents query picks
 * a data routine based on whether a scheduling key is given. GetBookStructure builds a book
 * description with header and detail table names, plus a template whose fields are parsed from
 * comma-separated definition strings and given increasing tab order.
 */
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using SATProcessCore.BusinessLayer.DownloadCenter.Interfaces;
using SATProcessCore.DataLayer.DownloadCenter;
using SATProcessCore.EntityObjects.DownloadCenter;
using System;
using System.Collections.Generic;
using System.Data;
using static ServerZeroCore.Global.Enumeradores;

namespace SATProcessCore.BusinessLayer.DownloadCenter
{
    /// <summary>
    /// Apart from the data-access instance and the template version, the class keeps no state, so
    /// setting ConnectionString points all later calls at another database.
    /// </summary>
    public class CLS_DefaultDocumentTypeSchedules_BAL : IDefaultDocumentTypeSchedules
    {
        /// <summary>
        /// Used as the book name, description, header table name and template name, and as the
        /// prefix of the detail table name.
        /// </summary>
        public const string BookName = "DefaultDocumentTypeSchedules";
        /// <summary>
        /// Created once in the constructor and never replaced; every data operation and the
        /// ConnectionString property go through this instance.
        /// </summary>
        private CLS_DefaultDocumentTypeSchedules_DAL DefaultDocumentTypeSchedulesDAL;
        /// <summary>
        /// Reads and writes the data-access object's connection string directly instead of keeping
        /// a copy here.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return DefaultDocumentTypeSchedulesDAL.ConnectionString;
            }
            set
            {
                DefaultDocumentTypeSchedulesDAL.ConnectionString = value;
            }
        }

        /// <summary>
        /// Stamped onto the template built by GetBookStructure.
        /// </summary>
        private string TemplateVersion = "1.0.0.2";

        /// <summary>
        /// The argument is handed to the data-access constructor unchanged, and callers can also
        /// supply or replace it later through ConnectionString.
        /// </summary>
        public CLS_DefaultDocumentTypeSchedules_BAL(string ConnectionString = "")
        {
            DefaultDocumentTypeSchedulesDAL = new CLS_DefaultDocumentTypeSchedules_DAL(ConnectionString);
        }

        #region Methods
        public List<CLS_DefaultDocumentTypeSchedules_Info> GetEntityObjects()
        {
            return DefaultDocumentTypeSchedulesDAL.GetEntityObjects();
        }

        public List<CLS_DefaultDocumentTypeSchedules_Info> GetDocumentsTypes()
        {
            return DefaultDocumentTypeSchedulesDAL.GetDocumentsTypes();
        }

        public CLS_DefaultDocumentTypeSchedules_Info GetEntityObject(int Id)
        {
            return DefaultDocumentTypeSchedulesDAL.GetEntityObject(Id);
        }
        
        public CLS_DefaultDocumentTypeSchedules_Info GetEntityObjectByName(string Name)
        {
            return DefaultDocumentTypeSchedulesDAL.GetEntityObjectByName(Name);
        }

        public CLS_DefaultDocumentTypeSchedules_Info GetEntityObjectByDocumentKeyAndPeriodicity(string DocumentKey, ePeriodicidad DefaultPeriodicity)
        {
            return DefaultDocumentTypeSchedulesDAL.GetEntityObjectByDocumentKeyAndPeriodicity(DocumentKey, DefaultPeriodicity);
        }

        public CLS_DefaultDocumentTypeSchedules_Info GetEntityObjectByDocumentKey(string DocumentKey)
        {
            return DefaultDocumentTypeSchedulesDAL.GetEntityObjectByDocumentKey(DocumentKey);
        }

        public CLS_DefaultDocumentTypeSchedules_Info GetEntityObjectBySchedulingKey(string SchedulingKey)
        {
            return DefaultDocumentTypeSchedulesDAL.GetEntityObjectBySchedulingKey(SchedulingKey);
        }

        public List<CLS_DefaultDocumentTypeSchedules_Info> GetDocumentsByDocumentKey(string DocumentKey)
        {
            return DefaultDocumentTypeSchedulesDAL.GetDocumentsByDocumentKey(DocumentKey);
        }
        
        /// <summary>
        /// Row-to-object mapping is left to the data-access layer, so the conversion lives in one
        /// place.
        /// </summary>
        public CLS_DefaultDocumentTypeSchedules_Info GetEntityObject(DataRow row)
        {
            return DefaultDocumentTypeSchedulesDAL.GetEntityObject(row);
        }

        /// <summary>
        /// An Id of 0 marks a new record: an info with Id 0 goes to Insert, and one with Id 15 goes
        /// to Update. The int returned comes straight from whichever data call ran. A null argument
        /// throws before the data layer is touched.
        /// </summary>
        public int Save(CLS_DefaultDocumentTypeSchedules_Info DefaultDocumentTypeSchedulesInfo)
        {
            if (DefaultDocumentTypeSchedulesInfo == null)
            {
                throw new Exception("El objeto DefaultDocumentTypeSchedulesInfo es nulo");
            }

            if (DefaultDocumentTypeSchedulesInfo.Id == 0)
            {
                return DefaultDocumentTypeSchedulesDAL.Insert(DefaultDocumentTypeSchedulesInfo);
            }
            return DefaultDocumentTypeSchedulesDAL.Update(DefaultDocumentTypeSchedulesInfo);
        }

        public int Delete(int Id)
        {
            return DefaultDocumentTypeSchedulesDAL.Delete(Id);
        }

        /// <summary>
        /// Each Create_ method below takes no arguments, returns nothing and only calls the
        /// data-access method of the same name.
        /// </summary>
        public void Create_GetDateRange()
        {
            DefaultDocumentTypeSchedulesDAL.Create_GetDateRange();
        }
        public void Create_GetDownloadCenterTemplateFields()
        {
            DefaultDocumentTypeSchedulesDAL.Create_GetDownloadCenterTemplateFields();
        }
        public void Create_GetEnumProcessAs()
        {
            DefaultDocumentTypeSchedulesDAL.Create_GetEnumProcessAs();
        }
        public void Create_GetStartDateByFiscalYear()
        {
            DefaultDocumentTypeSchedulesDAL.Create_GetStartDateByFiscalYear();
        }
        public void Create_SplitString()
        {
            DefaultDocumentTypeSchedulesDAL.Create_SplitString();
        }
        public void Create_SP_GetDocumentsRecurringDefaultOrManual()
        {
            DefaultDocumentTypeSchedulesDAL.Create_SP_GetDocumentsRecurringDefaultOrManual();
        }
        public void Create_SP_GetDocumentsRecurringDefaultOrManualBySchedulingKey()
        {
            DefaultDocumentTypeSchedulesDAL.Create_SP_GetDocumentsRecurringDefaultOrManualBySchedulingKey();
        }
        public void Create_SP_RecurringScheduledDocumentsDefaultOrManual()
        {
            DefaultDocumentTypeSchedulesDAL.Create_SP_RecurringScheduledDocumentsDefaultOrManual();
        }
        public void Create_SP_SaveSchedulingDocumentRecurrente()
        {
            DefaultDocumentTypeSchedulesDAL.Create_SP_SaveSchedulingDocumentRecurrente();
        }
        public void Create_SP_UpdateRecurrentDocuments()
        {
            DefaultDocumentTypeSchedulesDAL.Create_SP_UpdateRecurrentDocuments();
        }
        public void Create_SP_UpdateUniqueDocuments()
        {
            DefaultDocumentTypeSchedulesDAL.Create_SP_UpdateUniqueDocuments();
        }

        /// <summary>
        /// All fifteen arguments pass through to the data layer in the same order without checks,
        /// and the nullable month rule, days of week and days of month may arrive as null.
        /// </summary>
        public void ImportarRecurringScheduledDocumentsDefaultOrManual(string DocumentKey, string SchedulingKey, string ProjectsId, string ProjectsToDeleteId, int DefaultPeriodicity, int DefaultInterval, DateTime DefaultExecutionTime, string DefaultRule, string DefaultUnitOfTime, string ScheduledName, int? DefaultMonthRule, int? DefaultDaysOfWeek, int? DefaultDaysOfMonth, int IsDefault, int DefaultVoucherType)
        {
            DefaultDocumentTypeSchedulesDAL.ImportarRecurringScheduledDocumentsDefaultOrManual(DocumentKey, SchedulingKey, ProjectsId, ProjectsToDeleteId,
                DefaultPeriodicity, DefaultInterval, DefaultExecutionTime, DefaultRule, DefaultUnitOfTime, ScheduledName, DefaultMonthRule, DefaultDaysOfWeek, DefaultDaysOfMonth, IsDefault, DefaultVoucherType);
        }

        /// <summary>
        /// A null or empty key, which is the default, runs the query over all schedules. Any other
        /// value runs the variant restricted to that scheduling key. Nothing is returned to the
        /// caller.
        /// </summary>
        public void GetDocumentsRecurringDefaultOrManual(string SchedulingKey = "")
        {
            if (string.IsNullOrEmpty(SchedulingKey))
            {
                DefaultDocumentTypeSchedulesDAL.GetDocumentsRecurringDefaultOrManual();
            }
            else
            {
                DefaultDocumentTypeSchedulesDAL.GetDocumentsRecurringDefaultOrManualBySchedulingKey(SchedulingKey);
            }            
        }

        #endregion

        /// <summary>
        /// AssemblyName is used only as an argument to the CLS_BookStructure constructor.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            try
            {
                //Plantilla

                CLS_BookInfo _BookInfo = new CLS_BookInfo
                {
                    Description = BookName,
                    IsForModule = true,
                    Name = BookName,
                    HeaderTableName = BookName,
                    DetailTableName = string.Concat(BookName, "DET"),

                };

                // GetTemplateFieldCollection rebuilds the fields on every call, so each returned
                // structure gets its own collection.
                CLS_Template _Template = new CLS_Template(BookName)
                {
                    Description = BookName,
                    Fields = GetTemplateFieldCollection(),
                    Version = TemplateVersion
                };


                CLS_BookStructure _BookStructure = new CLS_BookStructure(AssemblyName, _BookInfo, BookName, _Template);

                return _BookStructure;
            }
            catch (Exception ex)
            {
                // Any failure while building is rethrown with the method name prefixed to the
                // message, and the original exception is kept as the inner exception.
                throw new Exception("GetBookStructure:  " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Each definition string holds sixteen comma-separated values in this order: X, Y, field
        /// name, description, type, letter, width, length, mandatory, base field, hide, multiline,
        /// read-only, email, default value and section.
        /// </summary>
        public CLS_Template_Field_Collection GetTemplateFieldCollection()
        {
            CLS_Template_Field_Collection _FieldColl = new CLS_Template_Field_Collection();
            //* Encabezado

            List<string> List = new List<string>();

            // This line formats to 0,20,Name,Nombre,Texto,,112,200,Si,0,No,No,No,No,,E, which
            // gives X 0, Y 20, width 112, length 200, mandatory, no base field and the E section.
            // A comma inside any value would shift every later index, so descriptions and defaults
            // must not contain commas.
            List.Add(string.Format("{0},{1},{2},Nombre,Texto,,{3},{4},Si,0,No,No,No,No,,E", 0, 20, "Name", 112, 200));
            List.Add(string.Format("{0},{1},{2},Clave,Clave,,{3},{4},Si,0,No,No,No,No,,E", 0, 40, "DocumentKey", 112, 50));
            List.Add(string.Format("{0},{1},{2},Manual,SINO,,{3},{4},No,0,No,No,No,No,,E", 0, 100, "Manual", 112, 50));
            List.Add(string.Format("{0},{1},{2},Automático,SINO,,{3},{4},No,0,No,No,No,No,,E", 0, 140, "Automatic", 112, 50));
            List.Add(string.Format("{0},{1},{2},Estatus,SINO,,{3},{4},No,0,No,No,No,No,,E", 0, 180, "Status", 112, 50));

            List.Add(string.Format("{0},{1},{2},Hora de ejecución por defecto,Fecha,,{3},{4},No,0,No,No,No,No,,E", 0, 340, "DefaultExecutionTime", 110, 50));
            List.Add(string.Format("{0},{1},{2},DefaultData,Texto,,{3},{4},Si,0,No,No,No,No,,E", 0, 380, "DefaultData", 112, 4000));
            List.Add(string.Format("{0},{1},{2},DefaultPeriodicity,Numero,,{3},{4},No,0,No,No,No,No,,E", 0, 420, "DefaultPeriodicity", 112, 50));
            List.Add(string.Format("{0},{1},{2},DefaultMonthRule,Numero,,{3},{4},No,0,No,No,No,No,,E", 0, 460, "DefaultMonthRule", 112, 50));
            List.Add(string.Format("{0},{1},{2},DefaultDaysOfWeek,Texto,,{3},{4},Si,0,No,No,No,No,,E", 0, 500, "DefaultDaysOfWeek", 112, 100));
            List.Add(string.Format("{0},{1},{2},DefaultDaysOfMonth,Texto,,{3},{4},Si,0,No,No,No,No,,E", 0, 540, "DefaultDaysOfMonth", 112, 100));
            List.Add(string.Format("{0},{1},{2},DefaultInterval,Numero,,{3},{4},No,0,No,No,No,No,,E", 0, 580, "DefaultInterval", 112, 50));
            List.Add(string.Format("{0},{1},{2},DefaultRule,Texto,,{3},{4},Si,0,No,No,No,No,,E", 0, 620, "DefaultRule", 112, 100));
            List.Add(string.Format("{0},{1},{2},DefaultUnitOfTime,Texto,,{3},{4},Si,0,No,No,No,No,,E", 0, 660, "DefaultUnitOfTime", 112, 100));
            List.Add(string.Format("{0},{1},{2},SchedulinKey,Texto,,{3},{4},No,0,No,No,No,No,,E", 0, 700, "SchedulingKey", 110, 100));
            List.Add(string.Format("{0},{1},{2},DefaultVoucherType,Texto,,{3},{4},No,0,No,No,No,No,,E", 0, 740, "DefaultVoucherType", 110, 100));
            List.Add(string.Format("{0},{1},{2},DefaultVoucherType,Texto,,{3},{4},No,0,No,No,No,No,,E", 0, 780, "ScheduledDocumentTaskVersion", 110, 100));



            // TabIndex is increased before it is assigned, so the first field gets 4, the second
            // gets 8, and the seventeenth and last gets 68.
            int TabIndex = 0;
            int Increment = 4;

            foreach (var field in List)
            {
                CLS_Template_Fields _Field = new CLS_Template_Fields();

                // Split keeps empty entries, which holds positions 5 and 14 in place when the
                // letter and the default value are blank.
                var aFieldVal = field.Split(',');

                TabIndex = TabIndex + Increment;
                _Field.Coord_X = Convert.ToInt32(aFieldVal[0]);
                _Field.Coord_Y = Convert.ToInt32(aFieldVal[1]);
                _Field.TabIndex = TabIndex;
                _Field.FieldName = aFieldVal[2];
                _Field.Description = aFieldVal[3];
                // Maps the readable type word to the upper-case code the template uses. A word
                // outside these cases leaves FieldType at whatever the new field object starts
                // with.
                switch (aFieldVal[4])
                {
                    case "Texto":
                        _Field.FieldType = "TEXTO";
                        break;
                    case "Clave":
                        _Field.FieldType = "CLAVE";
                        break;
                    case "Numero":
                        _Field.FieldType = "NUMERO";
                        // Split never yields null entries, so for the numeric rows here Letter
                        // becomes the empty string.
                        _Field.Letter = aFieldVal[5] == null ? "" : aFieldVal[5];
                        break;
                    case "Fecha":
                        _Field.FieldType = "FECHA";
                        break;
                    case "Archivo":
                        _Field.FieldType = "ARCHIVO";
                        break;
                    case "SINO":
                        _Field.FieldType = "SINO";
                        break;

                }
                // Index 6 is the width; for example, 112 for most rows and 110 for the execution
                // time, scheduling key and voucher rows.
                _Field.Width = Convert.ToInt32(aFieldVal[6]);
                // A length of 0 would leave Length unset, but every row here gives a non-zero
                // length, such as 4000 for DefaultData.
                if (aFieldVal[7] != "0")
                    _Field.Length = Convert.ToInt32(aFieldVal[7]);
                _Field.isMandatory = (aFieldVal[8] == "Si");
                // The base field is applied only when it is non-zero, and every row here uses 0,
                // so none is set.
                if (aFieldVal[9] != "0")
                    _Field.BaseField = Convert.ToInt32(aFieldVal[9]);
                _Field.Hide = (aFieldVal[10] == "Si");
                _Field.MultiLine = (aFieldVal[11] == "Si");
                _Field.Read_Only = (aFieldVal[12] == "Si");
                _Field.IsEmail = (aFieldVal[13] == "Si");
                _Field.DefaultValue = aFieldVal[14];

                // Only E and D set a section, and any other letter leaves the default; every row
                // here uses E.
                if (aFieldVal[15] == "E")
                {
                    _Field.SectionType = 'E';
                }
                if (aFieldVal[15] == "D")
                {
                    _Field.SectionType = 'D';
                }

                _Field.ActualizaChecka = true;


                // Fields are added in list order, which matches their increasing tab order.
                _FieldColl.Add(_Field);
            }

            return _FieldColl;
        }
    }
}
