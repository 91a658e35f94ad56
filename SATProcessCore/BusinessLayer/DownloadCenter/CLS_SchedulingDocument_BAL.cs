using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using SATProcessCore.EntityObjects.DownloadCenter;
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using SATProcessCore.BusinessLayer.DownloadCenter.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using SATProcessCore.DataLayer.DownloadCenter;
using SATProcessCore.Global;
using ServerZeroCore.EntityObjects;

namespace SATProcessCore.BusinessLayer.DownloadCenter
{
    /// <summary> 
    /// Clase de negocio para la entidad de documentos programados
    /// </summary> 
    public class CLS_SchedulingDocument_BAL : ISchedulingDocument
    {
        #region Atributos

        public const string BookName = "SchedulingDocument";
        private CLS_SchedulingDocument_DAL DocumentSchedulingDAL;

        public string ConnectionString
        {
            get { return DocumentSchedulingDAL.ConnectionString; }
            set { DocumentSchedulingDAL.ConnectionString = value; }
        }

        #endregion

        /// <summary>
        /// This version is stamped on the template built in GetBookStructure. It should change
        /// together with the field list in GetTemplateFieldCollection.
        /// </summary>
        private string TemplateVersion="1.0.3.0";

        #region Constructor
        /// <summary>
        /// The default empty connection string is passed on to the data layer as is. The
        /// ConnectionString property can replace it later, because it reads and writes the data
        /// layer's own value.
        /// </summary>
        public CLS_SchedulingDocument_BAL(string connectionString = "")
        {
            DocumentSchedulingDAL = new CLS_SchedulingDocument_DAL(connectionString);
        }
        #endregion

        #region Metodos

        /// <summary> 
        /// Metodo público para consultar los registros de la entidad CLS_SchedulingDocument
        /// </summary> 
        public List<CLS_SchedulingDocument_Info> GetEntityObjects()
        {
            return DocumentSchedulingDAL.GetEntityObjects();
        }

        /// <summary> 
        /// Método para consultar un registro de la entidad CLS_SchedulingDocument por id
        /// </summary> 
        public CLS_SchedulingDocument_Info GetEntityObject(int Id)
        {
            return DocumentSchedulingDAL.GetEntityObject(Id);
        }

        /// <summary> 
        /// Método para consultar el documento reprogramado a partir del id del documento programado
        /// </summary> 
        public CLS_SchedulingDocument_Info GetRescheduledDocumentByScheduledDocumentID(int documentId)
        {
            return DocumentSchedulingDAL.GetRescheduledDocumentByScheduledDocumentID(documentId);
        }

        /// <summary> 
        /// Método para consultar un registro de la entidad CLS_SchedulingDocument por clave de documento y fecha de ejecución
        /// </summary> 
        public CLS_SchedulingDocument_Info GetEntityObject(string DocumentKey, DateTime ExecutionDate)
        {
            return DocumentSchedulingDAL.GetEntityObject(DocumentKey, ExecutionDate);
        }


        /// <summary>
        /// Actualiza el estatus del documento programado.
        /// </summary>
        /// <param name="Id">Clave del documento programado</param>
        /// <param name="Status">Estatus</param>
        /// <returns>Indica si la operación se realizó con éxito</returns>
        public int UpdateStatus(int Id, eStatus Status)
        {
            // The three flags choose which status column the data layer writes. This overload
            // touches only the general status, the next one only the download status, and the one
            // after only the verification status.
            return UpdateStatus(Id, Status, true, false, false);
        }

        public int UpdateDownloadStatus(int Id, eStatus Status)
        {
            return UpdateStatus(Id, Status, false, true, false);
        }

        public int UpdateVerificationStatus(int Id, eStatus Status)
        {
            return UpdateStatus(Id, Status, false, false, true);
        }

        /// <summary>
        /// More than one flag may be true, so a single call can write the same status to several
        /// columns.
        /// </summary>
        public int UpdateStatus(int Id, eStatus Status, bool UpdateStatus, bool UpdateDownloadStatus, bool UpdateVerificationStatus)
        {
            return DocumentSchedulingDAL.UpdateStatus(Id, Status, UpdateStatus, UpdateDownloadStatus, UpdateVerificationStatus);
        }

        /// <summary>
        /// Actualiza el Documento scheduling actualizando el Campo de información del mismo.
        /// </summary>
        /// <param name="Id">Clave del documento programado</param>
        /// <param name="NewInformation">Nueva información</param>
        /// <returns></returns>
        public int UpdateInformationById(int Id, string NewInformation)
        {
            return DocumentSchedulingDAL.UpdateInformationById(Id, NewInformation);
        }
        
        /// <summary>
        /// Consulta para obtener documentos programados en una fecha en especifico
        /// en este caso tomando la fecha actual del sistema
        /// </summary>
        public List<CLS_SchedulingDocument_Info> GetDocumentSchedulingByCurrentDate()
        {
            DateTime currentDateTime = Funciones.GetDateTimeNow();
            // Start and end are the same moment, so what "current date" covers depends on how the
            // data layer compares the range.
            return GetDocumentSchedulingByDateRange(currentDateTime, currentDateTime);
        }

        /// <summary>
        /// Consulta para obtener documentos programados en una fecha en especifico de de la verificación de cancelación de facturas
        /// en este caso tomando la fecha actual del sistema
        /// </summary>
        public List<CLS_SchedulingDocument_Info> GetDocumentSchedulingVerificationCancellationsByCurrentDate()
        {
            DateTime currentDateTime = Funciones.GetDateTimeNow();
            return GetDocumentSchedulingVerificationCancellationsByDateRange(currentDateTime, currentDateTime);
        }

        /// <summary>
        /// Consulta para obtener documentos programados en un rango de fechas
        /// Retorna un objeto de tipo DataTable
        /// </summary>
        /// <returns>Datatable resultado de la consulta</returns>
        public DataTable GetDocumentSchedulingTableByDateRange(DateTime StartDate, DateTime EndDate)
        {
            return DocumentSchedulingDAL.GetDocumentSchedulingByDateRange(StartDate, EndDate);
        }

        /// <summary>
        /// Consulta para obtener documentos programados en una fecha en especifico
        /// en este caso tomando la fecha actual del sistema
        /// </summary>
        public DataTable GetDocumentsSchedulingByCurrentDate()
        {
            // This overload reads DateTime.Now directly, while the list version above uses
            // Funciones.GetDateTimeNow. The two "current date" queries may not use the same clock.
            return DocumentSchedulingDAL.GetDocumentsScheduling(DateTime.Now, DateTime.Now);
        }
        
        public DataTable GetDocumentsScheduling(DateTime StartDate, DateTime EndDate)
        {
            return DocumentSchedulingDAL.GetDocumentsScheduling(StartDate, EndDate);
        }

        public DataTable GetDocumentsSchedulingByGroup(DateTime StartDate, DateTime EndDate)
        {
            return DocumentSchedulingDAL.GetDocumentsSchedulingByGroup(StartDate, EndDate);
        }
        
        public DataTable GetDocumentsSchedulingByDatesAndDocumentType(DateTime StartDate, DateTime EndDate, string DocumentTypeName)
        {
            return DocumentSchedulingDAL.GetDocumentsSchedulingByDatesAndDocumentType(StartDate, EndDate, DocumentTypeName);
        }

        public DataTable GetDocumentsSchedulingByDatesAndDocumentTypeGroup(DateTime StartDate, DateTime EndDate, string DocumentTypeName)
        {
            return DocumentSchedulingDAL.GetDocumentsSchedulingByDatesAndDocumentTypeGroup(StartDate, EndDate, DocumentTypeName);
        }

        public DataTable GetDocumentsSchedulingByDates(DateTime StartDate, DateTime EndDate, string DocumentTypeName, string Company)
        {
            return DocumentSchedulingDAL.GetDocumentsSchedulingByDates(StartDate, EndDate, DocumentTypeName, Company);
        }

        public DataTable GetDocumentsSchedulingById(int documentId)
        {
            return DocumentSchedulingDAL.GetDocumentsSchedulingById(documentId);
        }

        public DataTable GetDocumentsSchedulingByIdAndGroup(int documentId)
        {
            return DocumentSchedulingDAL.GetDocumentsSchedulingByIdAndGroup(documentId);
        }

        public DataTable GetDocumentsSchedulingByStatus(eStatus Status)
        {
            return DocumentSchedulingDAL.GetDocumentsSchedulingByStatus(Status);
        }

        public DataTable GetDocumentsSchedulingByStatusAndGroup(eStatus Status)
        {
            return DocumentSchedulingDAL.GetDocumentsSchedulingByStatusAndGroup(Status);
        }

        public DataTable GetNotExecutedDocumentsScheduling()
        {
            return DocumentSchedulingDAL.GetNotExecutedDocumentsScheduling();
        }

        public DataTable GetNotExecutedDocumentsSchedulingByGroup()
        {
            return DocumentSchedulingDAL.GetNotExecutedDocumentsSchedulingByGroup();
        }
        public List<CLS_SchedulingDocument_Info> GetRecurringDocumentSchedulingByDateAndStatus(DateTime StartDate, DateTime EndDate, eStatus Status, bool Sent)
        {
            return DocumentSchedulingDAL.GetRecurringDocumentSchedulingByDateAndStatus(StartDate, EndDate, Status, Sent);
        }
        public List<CLS_SchedulingDocument_Info> GetDocumentSchedulingWithOutExecuting(string DocumentKey, string SchedulingKey, DateTime Date)
        {           
            return DocumentSchedulingDAL.GetDocumentSchedulingWithOutExecuting(DocumentKey, SchedulingKey, Date);
        }
        public List<CLS_SchedulingDocument_Info> GetDocumentScheduling(string DocumentKey, string SchedulingKey, bool Automatic)
        {
            return DocumentSchedulingDAL.GetDocumentScheduling(DocumentKey, SchedulingKey, Automatic);
        }
        public List<CLS_SchedulingDocument_Info> GetDocumentScheduling(string DocumentKey, bool Automatic)
        {
            return DocumentSchedulingDAL.GetDocumentScheduling(DocumentKey, Automatic);
        }

        /// <summary>
        /// Consulta para obtener documentos programados en un rango de fechas
        /// </summary>
        /// <param name="StartDate">Fecha inicial</param>
        /// <param name="EndDate">Fecha final</param>
        public List<CLS_SchedulingDocument_Info> GetDocumentSchedulingByDateRange(DateTime StartDate, DateTime EndDate)
        {
            try
            {
                List<CLS_SchedulingDocument_Info> listSchedulingDocument = new List<CLS_SchedulingDocument_Info>();
                DataTable dtResult = DocumentSchedulingDAL.GetDocumentSchedulingByDateRange(StartDate, EndDate);

                // An empty result gives an empty list, never null, so callers can loop over it
                // without checking.
                if (dtResult.Rows.Count <= 0)
                {
                    return listSchedulingDocument;
                }

                foreach (DataRow row in dtResult.Rows)
                {
                    listSchedulingDocument.Add(GetEntityObject(row));
                }

                return listSchedulingDocument;

            }
            catch (Exception ex)
            {
                // The inner exception is kept, and its message is prefixed with a method label so
                // the failing query can be traced in logs.
                throw new Exception("GetDocumentSchedulingByCurrentDate: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Consulta para obtener documentos programados de verificaciones de cancelaciones
        /// en un rango de fechas
        /// </summary>
        /// <param name="StartDate">Fecha inicial</param>
        /// <param name="EndDate">Fecha final</param>
        public List<CLS_SchedulingDocument_Info> GetDocumentSchedulingVerificationCancellationsByDateRange(DateTime StartDate, DateTime EndDate)
        {
            try
            {
                List<CLS_SchedulingDocument_Info> listSchedulingDocument = new List<CLS_SchedulingDocument_Info>();
                DataTable dtResult = DocumentSchedulingDAL.GetDocumentSchedulingVerificationCancellationsByDateRange(StartDate, EndDate);

                // As in the date-range query, no rows gives an empty list rather than null.
                if (dtResult.Rows.Count <= 0)
                {
                    return listSchedulingDocument;
                }

                foreach (DataRow row in dtResult.Rows)
                {
                    listSchedulingDocument.Add(GetEntityObject(row));
                }

                return listSchedulingDocument;

            }
            catch (Exception ex)
            {
                throw new Exception("GetDocumentSchedulingVerificationCancellationsByDateRange: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Consulta para obtener documentos scheduling a base de un DataRow
        /// </summary>
        /// <param name="row">DataRow para obtener a base de este parametro el documento schedulink</param>
        /// <returns>CLS_SchedulingDocument_Info resultado de la consulta</returns>
        public CLS_SchedulingDocument_Info GetEntityObject(DataRow row)
        {
            return DocumentSchedulingDAL.GetEntityObject(row);
        }


        /// <summary> 
        /// Metodo para guardar un registro en la entidad CLS_SchedulingDocument
        /// </summary> 
        public int Save(CLS_SchedulingDocument_Info SchedulingDocumentInfo)
        {
            if (SchedulingDocumentInfo == null)
            {
                // A null record fails at once with a plain Exception rather than reaching the data
                // layer.
                throw new Exception("El objeto DocumentSchedulingInfo es nulo");
            }

            // Id 0 marks a record that has never been stored, so it is inserted. Any other Id
            // updates the existing row. A new record must therefore keep Id 0 until it is saved.
            return SchedulingDocumentInfo.Id == 0 ? DocumentSchedulingDAL.Insert(SchedulingDocumentInfo) : DocumentSchedulingDAL.Update(SchedulingDocumentInfo);
        }


        /// <summary> 
        /// Actualizar si la información a sido enviada o no
        /// </summary> 
        public void UpdateSentField(CLS_SchedulingDocument_Info SchedulingDocument, bool Sent)
        {
            // A single document is wrapped in a one-item list so both overloads share the same
            // data-layer update.
            UpdateSentField(new List<CLS_SchedulingDocument_Info> { SchedulingDocument }, Sent);
        }

        /// <summary> 
        /// Actualizar si la información a sido enviada o no
        /// </summary> 
        public void UpdateSentField(List<CLS_SchedulingDocument_Info> ListSchedulingDocument, bool Sent)
        {
            DocumentSchedulingDAL.UpdateSentField(ListSchedulingDocument, Sent);
        }

        /// <summary> 
        /// Conocer si la información ya se envió
        /// </summary> 
        public bool IsSent(int SchedulingDocumentId)
        {
            return DocumentSchedulingDAL.IsSent(SchedulingDocumentId);
        }


        /// <summary> 
        /// Metodo para eliminar lógicamente un registro de la entidad CLS_SchedulingDocument
        /// </summary> 
        public int LogicallyDelete(int Id)
        {
            return DocumentSchedulingDAL.LogicallyDelete(Id);
        }

        /// <summary> 
        /// Metodo para eliminar físicamente un registro de la entidad CLS_SchedulingDocument
        /// </summary> 
        public int Delete(int Id)
        {
            return DocumentSchedulingDAL.Delete(Id);
        }

        /// <summary>
        /// Crea la información de la tarea programada del documento programado. Si la ejecución es automática
        /// se toma de la tarea registrada; si no existe se devuelve null.
        /// </summary>
        /// <param name="schedulingDocument">información del documento programado</param>
        /// <param name="scheduledTaskBal">Objeto de negocio de tareas programadas</param>
        /// <returns>Información de la tarea programada</returns>
        public CLS_ScheduledTask_Info CreateScheduledTaskInfo(CLS_SchedulingDocument_Info schedulingDocument, CLS_ScheduledTask_BAL scheduledTaskBal)
        {
            // Manual runs do not look up a registered task. They get a one-off task dated now, so
            // the central scheduler fires it right away. Retries and RetryTime use the same fixed
            // 3 and 10 as the automatic branch.
            if (schedulingDocument.ExecutionType == eExecutionType.Manual) // Si la ejecución es manual, se crea una tarea de una sola ejecución
            {
                DateTime currentDateTime = Funciones.GetDateTimeNow();
                CLS_ScheduledTask_Info scheduledTaskInfo = new CLS_ScheduledTask_Info
                {//Crear la información de la tarea programada con la fecha y hora actual
                    Key = schedulingDocument.SchedulingKey,
                    Time = currentDateTime,
                    Date = currentDateTime,
                    Retries = 3,
                    RetryTime = 10,
                    Periodicity = ServerZeroCore.Global.Enumeradores.ePeriodicidad.Once
                };
                return scheduledTaskInfo;
            }
            else// Si la ejecución es automática
            {
                // The registered task is looked up by the document's numeric Id turned into a
                // string, not by SchedulingKey. The Key of the task built below is still the
                // document's SchedulingKey.
                CLS_ScheduledTask_Info scheduledTaskInfoExists = scheduledTaskBal.GetEntityObject(schedulingDocument.Id.ToString());
                if(scheduledTaskInfoExists == null)//Si la información de la tarea no existe, la ignoramos para continuar la ejecución con los documentos programaods
                {
                    // Callers must expect null here and skip the document. This is not an error;
                    // the remaining scheduled documents still go on.
                    return null;
                }
                CLS_ScheduledTask_Info scheduledTaskInfo = new CLS_ScheduledTask_Info
                {//Crear la información de la tarea programada a partir de la tarea registrada
                    Key = schedulingDocument.SchedulingKey,
                    TaskKey = scheduledTaskInfoExists.TaskKey,
                    Time = scheduledTaskInfoExists.Time,
                    Date = scheduledTaskInfoExists.Date,
                    Retries = 3,
                    RetryTime = 10,
                    Periodicity =  scheduledTaskInfoExists.Periodicity
                };

                // A negative MonthRule is not copied, so the new task keeps its own default rule.
                // Only zero or positive values are carried over from the registered task.
                if((int)scheduledTaskInfoExists.MonthRule >= 0)
                {
                    scheduledTaskInfo.MonthRule = scheduledTaskInfoExists.MonthRule;
                }

                // DaysOfMonth and DaysOfWeek are copied only when they hold entries. Reading
                // Length means a null array on the registered task throws here instead of being
                // skipped.
                if(scheduledTaskInfoExists.DaysOfMonth.Length > 0)
                {
                    scheduledTaskInfo.DaysOfMonth = scheduledTaskInfoExists.DaysOfMonth;
                }

                if(scheduledTaskInfoExists.DaysOfWeek.Length > 0)
                {
                    scheduledTaskInfo.DaysOfWeek = scheduledTaskInfoExists.DaysOfWeek;
                }

                return scheduledTaskInfo;
            }
        }

        /// <summary>
        /// Maneja el caso cuando los templates no contienen alguno de los campos con los que debe contar para el Download conter
        /// </summary>
        /// <param name="SchedulingDocumentInfo"></param>
        /// <param name="message"></param>
        public void HandleDownloadCenterTemplateFieldsError(CLS_SchedulingDocument_Info SchedulingDocumentInfo, string message)
        {
            // The overall, download and verification statuses all become DOWNLOAD_ERROR, and so
            // does each company's status. This stops a partial status from making the document
            // look retryable. Only the objects in memory change; nothing is saved here. A null
            // Companies list throws.
            SchedulingDocumentInfo.Status = eStatus.DOWNLOAD_ERROR;
            SchedulingDocumentInfo.DownloadStatus = eStatus.DOWNLOAD_ERROR;
            SchedulingDocumentInfo.VerificationStatus = eStatus.DOWNLOAD_ERROR;
            SchedulingDocumentInfo.Information = message;
            foreach (CLS_SchedulingCompanies_Info schedulingCompanyInfo in SchedulingDocumentInfo.Companies) 
            {
                schedulingCompanyInfo.Information = message;
                schedulingCompanyInfo.Status = eStatus.DOWNLOAD_ERROR;
                schedulingCompanyInfo.DownloadStatus = eStatus.DOWNLOAD_ERROR;
                schedulingCompanyInfo.VerificationStatus = eStatus.DOWNLOAD_ERROR;
            }
        }

        public int MarkAsSentToWS(int scheduledDocumentId, bool sentToWs)
        {
            return DocumentSchedulingDAL.MarkAsSentToWS(scheduledDocumentId, sentToWs);
        }

        /// <summary>
        /// Retrieves information about recurring scheduled documents
        /// </summary>
        /// <returns>List of recurring scheduled documents information</returns>
        public List<CLS_SchedulingDocument_Info> GetRecurrentScheduledDocuments()
        {
            return DocumentSchedulingDAL.GetRecurrentScheduledDocuments();
        }

        public DataTable GetRecurrentScheduledDocumentsAndDatesDownloadCenterTemplateFields(string documentKey, List<int> CompanyId)
        {
            return DocumentSchedulingDAL.GetRecurrentScheduledDocumentsAndDatesDownloadCenterTemplateFields(documentKey, CompanyId);
        }

        /// <summary>
        /// Gets the number of active scheduled documents within the specidief date range
        /// </summary>
        /// <param name="startDate">Start date of the range</param>
        /// <param name="endDate">End date of the range</param>
        /// <returns>Number of active scheduled documents</returns>
        public int GetActiveScheduledDocuments(DateTime startDate, DateTime endDate)
        {
            return DocumentSchedulingDAL.GetActiveScheduledDocuments(startDate, endDate);
        }

        public List<CLS_SchedulingDocument_Info> GetScheduledDocumentsByDateRange(DateTime startDate, DateTime endDate, List<eStatus> statuses)
        {
            try
            {
                List<CLS_SchedulingDocument_Info> listSchedulingDocument = new List<CLS_SchedulingDocument_Info>();
                DataTable dtResult = DocumentSchedulingDAL.GetScheduledDocumentsByDateRange(startDate, endDate, statuses);

                // No matching rows gives an empty list. What an empty statuses list matches is
                // decided by the data layer.
                if (dtResult.Rows.Count <= 0)
                {
                    return listSchedulingDocument;
                }

                foreach (DataRow row in dtResult.Rows)
                {
                    listSchedulingDocument.Add(GetEntityObject(row));
                }

                return listSchedulingDocument;

            }
            catch (Exception ex)
            {
                throw new Exception("GetScheduledDocumentsByDateRange: " + ex.Message, ex);
            }
        }

        #endregion

    #region Book

    public CLS_BookStructure GetBookStructure(string AssemblyName)
    {
        try
        {
            CLS_BookInfo Book = new CLS_BookInfo()
            {
                Description = BookName,
                IsForModule = true,
                Name = BookName,
                HeaderTableName = BookName,
                DetailTableName = BookName + "DET"
            };

            CLS_Template Template = new CLS_Template(BookName)
            {
                Description = BookName,
                Fields = GetTemplateFieldCollection(),Version = TemplateVersion
            };

            // Any error while building the book or template is rethrown with a "GetBookStructure"
            // prefix, and the original exception is kept as the inner one.
            return new CLS_BookStructure(AssemblyName, Book, BookName, Template);
        }
        catch (Exception ex)
        {
            throw new Exception("GetBookStructure:  " + ex.Message, ex);
        }

    }

    public CLS_Template_Field_Collection GetTemplateFieldCollection()
    {
        CLS_Template_Field_Collection Fields = new CLS_Template_Field_Collection();

        int headerX, tabIndex, incrementTabIndex;
            // Every field shares X = 0, so the template lays out as one column. Vertical position
            // comes from each entry's Y, which steps by 40 (20, 60, 100 …). The one exception is a
            // 60 gap between Automatic (140) and Manual (200).
            headerX = 0;
            incrementTabIndex = 4;

            //COLOCAR AQUI LOS CAMPOS, POST, ETC DE ESQUEMA DE DOCUMENTOS
            List<String> templateFields = new List<string>()
            {
                //X,Y,Key,Description,FieldType,Letter,Width,MaxLength,Mandatory,BaseField,Hidden,Multiline,ReadOnly,Email,DefaultValue,Section
                string.Format("{0},{1},{2},Clave docuemnto,Texto,,{3},{4},Si,0,No,No,No,No,,E",headerX,20,"DocumentKey",110,50),
                string.Format("{0},{1},{2},Fecha de ejecución,Fecha,,{3},{4},No,0,No,No,No,No,,E",headerX,60,"ExecutionDate",110,50),
                string.Format("{0},{1},{2},Estatus,Numero,,{3},{4},No,0,No,No,No,No,,E",headerX,100,"Status",112,50),
                string.Format("{0},{1},{2},Automático,SINO,,{3},{4},No,0,No,No,No,No,,E",headerX,140,"Automatic",112,50),
                string.Format("{0},{1},{2},Manual,SINO,,{3},{4},No,0,No,No,No,No,,E",headerX,200,"Manual",112,50),
                string.Format("{0},{1},{2},Tipo de ejecución,Numero,,{3},{4},No,0,No,No,No,No,,E",headerX,240,"ExecutionType",112,50),
                string.Format("{0},{1},{2},Resultado,Texto,,{3},{4},No,0,No,No,No,No,,E",headerX,280,"Result",110,4000),
                string.Format("{0},{1},{2},Información,Texto,,{3},{4},No,0,No,No,No,No,,E",headerX,320,"Information",110,4000),
                string.Format("{0},{1},{2},RescheduledDocumentId,Numero,,{3},{4},No,0,No,No,No,No,,E",headerX,360,"RescheduledDocumentId",112,50),
                string.Format("{0},{1},{2},SchedulinKey,Texto,,{3},{4},No,0,No,No,No,No,,E",headerX,400,"SchedulingKey",110,100),
                string.Format("{0},{1},{2},Enviado,SINO,,{3},{4},No,0,No,No,No,No,,E",headerX,440,"Sent",112,50),
                string.Format("{0},{1},{2},Procesar como,Numero,,{3},{4},No,0,No,No,No,No,,E",headerX,480,"ProcessAs",112,50),
                string.Format("{0},{1},{2},Estatus Descarga,Numero,,{3},{4},No,0,No,No,No,No,,E",headerX,520,"DownloadStatus",112,50),
                string.Format("{0},{1},{2},Estatus Verificacion,Numero,,{3},{4},No,0,No,No,No,No,,E",headerX,560,"VerificationStatus",112,50),
                string.Format("{0},{1},{2},ScheduledDocumentCentralId,Numero,,{3},{4},No,0,No,No,No,No,,E",headerX,600,"ScheduledDocumentCentralId",110,50),
                string.Format("{0},{1},{2},ProgressPorcentage,Numero,,{3},{4},No,0,No,No,No,No,,E",headerX,640,"ProgressPorcentage",110,50),
                string.Format("{0},{1},{2},Sent To WS,SINO,,{3},{4},No,0,No,No,No,No,,E",headerX,680,"SentToWS",112,50)
            };


            tabIndex = 0;

            // Each entry is split on commas, so a Description or DefaultValue that contains a
            // comma shifts every later index. It would then break Convert.ToInt32 or give the
            // wrong flags. Every entry must have exactly the 16 positions listed in the header
            // comment.
            foreach (string templateFieldAsString in templateFields)
            {
                CLS_Template_Fields templateField = new CLS_Template_Fields();
                //X,Y,Key,Description,FieldType,Letter,Width,MaxLength,Mandatory,BaseField,Hidden,Multiline,ReadOnly,Email,DefaultValue,Section
                string[] properties = templateFieldAsString.Split(new char[] { ',' });

                // The tab index grows before it is used, so the first field gets 4, the second 8,
                // and the seventeenth field (SentToWS) gets 68. The list order is the tab order.
                tabIndex += incrementTabIndex;
                templateField.Coord_X = Convert.ToInt32(properties[0]);
                templateField.Coord_Y = Convert.ToInt32(properties[1]);
                templateField.TabIndex = tabIndex; //Se saca de manera incremental
                templateField.FieldName = properties[2];
                templateField.Description = properties[3];

                // A type name that is not one of these cases leaves FieldType unset without any
                // error. The spelling in the entries must match the case labels exactly.
                switch (properties[4])
                {
                    case "Texto":
                        templateField.FieldType = "TEXTO";
                        break;
                    case "Clave":
                        templateField.FieldType = "CLAVE";
                        break;
                    case "Numero":
                        templateField.FieldType = "NUMERO";
                        // Only number fields read Letter. Split returns an empty string for an
                        // empty position, never null, so the empty Letter position in the entries
                        // gives "".
                        templateField.Letter = properties[5] == null ? "" : properties[5];
                        break;
                    case "Fecha":
                        templateField.FieldType = "FECHA";
                        break;
                    case "Archivo":
                        templateField.FieldType = "ARCHIVO";
                        break;
                    case "SINO":
                        templateField.FieldType = "SINO";
                        break;
                }

                templateField.Width = Convert.ToInt32(properties[6]);
                // A MaxLength of "0" leaves Length at the field's default instead of setting it to
                // zero. The same rule applies to BaseField below.
                if (properties[7] != "0")
                {
                    templateField.Length = Convert.ToInt32(properties[7]);
                }

                // Only the exact text "Si" turns a flag on. Any other value, including "si" or an
                // empty position, means false.
                templateField.isMandatory = properties[8] == "Si" ? true : false;

                if (properties[9] != "0")
                {
                    templateField.BaseField = Convert.ToInt32(properties[9]);
                }

                templateField.Hide = properties[10] == "Si" ? true : false;
                templateField.MultiLine = properties[11] == "Si" ? true : false;
                templateField.Read_Only = properties[12] == "Si" ? true : false;
                templateField.IsEmail = properties[13] == "Si" ? true : false;
                templateField.DefaultValue = properties[14];

                // Only "E" or "D" set the section. Every entry here uses "E", so all fields go in
                // the header section and none in the detail table.
                if (properties[15] == "E")
                {
                    templateField.SectionType = 'E';
                }

                if (properties[15] == "D")
                {
                    templateField.SectionType = 'D';
                }

                // Set on every field, whatever its type.
                templateField.ActualizaChecka = true;
                Fields.Add(templateField);
            }

        return Fields;
    }
    #endregion
}
}
