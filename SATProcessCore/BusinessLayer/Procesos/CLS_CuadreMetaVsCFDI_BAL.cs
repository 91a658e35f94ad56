/*
 * Reconciles metadata records against CFDI records for each permitted project and month, and also
 * serves a per-year summary search and a missing-invoice listing. Each Start method runs its
 * worker on a thread through callback.RunMethod when LorvavexProcess.FORM is true, and otherwise
 * runs it inline and writes a pipe-separated strResult. Workers report to the UI through
 * callback.FireEvent; Callback_GralCallBack passes those events on to OnCallback only in form
 * mode. Failures go through AddError into ErrorList and HasError, and StopByError then fires
 * HIDELOADING and SHOWERROR. The constructors build LorvavexProcess first, then the callback, then
 * the connection, because ConnectToServer0 and StopByError read both.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.BusinessLayer;
using SATProcessCore.BusinessLayer.Permissions;
using SATProcessCore.BusinessLayer.SATProcess;
using SATProcessCore.BusinessLayer.SATWSProcess;
using SATProcessCore.DataLayer.Permissions;
using SATProcessCore.EntityObjects.Permissions;
using SATProcessCore.EntityObjects.Procesos;
using SATProcessCore.EntityObjects.SATProcess;

namespace SATProcessCore.BusinessLayer.Procesos
{
  public   class CLS_CuadreMetaVsCFDI_BAL
  {
    public delegate void Callback(object sender, CLS_BackgroundResponseInfo e);//pasar datos del hilo a la interfaz

    protected CLS_BackgroundCallBack callback;//objeto que maneja el hilo secundario
    /// <summary>
    /// Source of the user's project list. The three-argument constructor picks the default instance
    /// when isCentral is true and the ABCP source when it is false; the other constructors always
    /// use the default.
    /// </summary>
    private IPermissions permissions;
    public event Callback OnCallback;//evento que utiliza el hilo secundario para regresar valores a la interfaz
    public virtual CLS_LorvavexProcess_Info LorvavexProcess { get; set; }//obtiene o establece datos del proceso, este sincroniza ServerZero
    public virtual CLS_ServerZeroClient S0Client { get; set; }//objeto que se comunica a ServerZero
    public List<string> ErrorList { get; set; }//lista de errores que se puedan presentar
    public virtual bool HasError { get; set; }//indica si hay errores true = si hay errores, false = no hay errores
    public string strResult { get; set; }//resultado de ejecución del proceso, no usado para procesos sincronos desde minetra
    /// <summary>
    /// GetProcess("") builds a default process with SERVER0 false, so ConnectToServer0 makes no
    /// connection and IDProcess_ZS stays empty.
    /// </summary>
    public CLS_CuadreMetaVsCFDI_BAL()
    {
      GetProcess("");
      SetThread();
      ConnectToServer0();
      this.IDProcess_ZS = "";
      permissions = CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance();
    }
    /// <summary>
    /// A non-empty IDProcess makes GetProcess set SERVER0 to true, so ConnectToServer0 opens a
    /// client connection; an empty one behaves like the parameterless constructor.
    /// </summary>
    public CLS_CuadreMetaVsCFDI_BAL(string IDProcess)
    {
      GetProcess(IDProcess);
      SetThread();
      ConnectToServer0();
      this.IDProcess_ZS = IDProcess;
      permissions = CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance();
    }
    /// <summary>
    /// Copies the given process info rather than keeping the caller's object. isCentral false also
    /// makes every worker take CentralConnectionString from the project config instead of the
    /// global system connection.
    /// </summary>
    public CLS_CuadreMetaVsCFDI_BAL(CLS_LorvavexProcess_Info _LorvavexProcess, string IDProcess, bool isCentral = true)
    {
      SetProcess(_LorvavexProcess, IDProcess);
      SetThread();
      ConnectToServer0();
      this.IDProcess_ZS = IDProcess;
      this.permissions = isCentral ? CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance() : CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance(CLS_ProjectPermissionFactory_BAL.eSourceData.ABCP);
      this.IsCentral = isCentral;
    }
    /// <summary>
    /// Connects only when a process exists and its SERVER0 flag is true. Any exception from
    /// creating or connecting the client is recorded and ends the run through StopByError, which
    /// needs callback already set by SetThread.
    /// </summary>
    public virtual void ConnectToServer0()
    {
      try
      {
        if (LorvavexProcess != null)
        {
          if (LorvavexProcess.SERVER0 == true)
          {
            // The client identifies itself with the process identity fields taken from
            // LorvavexProcess.
            CLS_ServerZeroClient.Client_Info ClientInfo = new CLS_ServerZeroClient.Client_Info
            {
              Id = LorvavexProcess.PROCESSID,
              Module = LorvavexProcess.MODULE,
              Name = LorvavexProcess.NAME,
              Description = LorvavexProcess.DESCRIPTION
            };
            S0Client = new CLS_ServerZeroClient(ClientInfo);
            // The port matches the SERVER0PORT default set in GetProcess, but the host and port
            // used here are fixed and not read from LorvavexProcess.
            S0Client.Connect("localhost", 3578, 1000);
          }
        }
      }
      catch (Exception ex)
      {
        AddError(string.Format("ConnectToServer0:{0}", ex.Message));
        StopByError();
      }
    }
    /// <summary>
    /// Fills LorvavexProcess only when it is null, so an existing process info is never
    /// overwritten.
    /// </summary>
    public virtual void GetProcess(string IDProcess)
    {
      try
      {
        if (LorvavexProcess == null)
        {
          new CLS_LorvavexProcess_BAL();

          // Example: GetProcess("") gives the built-in PROCESSID with SERVER0 false;
          // GetProcess("abc") gives PROCESSID "abc" with SERVER0 true.
          CLS_LorvavexProcess_Info ProcessInfo = new CLS_LorvavexProcess_Info
          {
            Id = 1,
            PROCESSID = string.IsNullOrEmpty(IDProcess) ? "9f4085dd-1ccf-4bfe-814b-fc3456cb38AB" : IDProcess,
            MODULE = "SATProcess",
            NAME = "Cuadre de Metadatos vs CFDI",
            DESCRIPTION = "Cuadre de Metadatos vs CFDI",
            ISAUTO = true,
            SERVER0 = string.IsNullOrEmpty(IDProcess) ? false : true,
            FORM = false,
            SERVER0IP = "localhost",
            SERVER0PORT = 3578
          };
          LorvavexProcess = ProcessInfo;
        }
      }
      catch (Exception ex)
      {
        AddError(string.Format("GetProcess:{0}", ex.Message));
        StopByError();
      }
    }
    /// <summary>
    /// Copies field by field into the existing or a new info object. A non-empty IDProcess
    /// overrides PROCESSID and forces SERVER0 to true. A null source leaves an info object holding
    /// only default values.
    /// </summary>
    public virtual void SetProcess(CLS_LorvavexProcess_Info _LorvavexProcess, string IDProcess)
    {
        if (LorvavexProcess == null)
        {
            LorvavexProcess = new CLS_LorvavexProcess_Info();
        }

        if (_LorvavexProcess != null)
        {
            LorvavexProcess.Id = _LorvavexProcess.Id;
            LorvavexProcess.PROCESSID = string.IsNullOrEmpty(IDProcess) ? _LorvavexProcess.PROCESSID : IDProcess;
            LorvavexProcess.MODULE = _LorvavexProcess.MODULE;
            LorvavexProcess.NAME = _LorvavexProcess.NAME;
            LorvavexProcess.DESCRIPTION = _LorvavexProcess.DESCRIPTION;
            LorvavexProcess.ISAUTO = _LorvavexProcess.ISAUTO;
            LorvavexProcess.SERVER0 = string.IsNullOrEmpty(IDProcess) ? _LorvavexProcess.SERVER0 : true;
            LorvavexProcess.FORM = _LorvavexProcess.FORM;
            LorvavexProcess.SERVER0IP = _LorvavexProcess.SERVER0IP;
            LorvavexProcess.SERVER0PORT = _LorvavexProcess.SERVER0PORT;
        }
    }
    /// <summary>
    /// Same field copy as the overload above, but every value, including PROCESSID and SERVER0, is
    /// taken from the source unchanged.
    /// </summary>
    public virtual void SetProcess(CLS_LorvavexProcess_Info _LorvavexProcess)
    {
      if (LorvavexProcess == null)
      {
        LorvavexProcess = new CLS_LorvavexProcess_Info();
      }

      if (_LorvavexProcess != null)
      {
        LorvavexProcess.Id = _LorvavexProcess.Id;
        LorvavexProcess.PROCESSID = _LorvavexProcess.PROCESSID;
        LorvavexProcess.MODULE = _LorvavexProcess.MODULE;
        LorvavexProcess.NAME = _LorvavexProcess.NAME;
        LorvavexProcess.DESCRIPTION = _LorvavexProcess.DESCRIPTION;
        LorvavexProcess.ISAUTO = _LorvavexProcess.ISAUTO;
        LorvavexProcess.SERVER0 = _LorvavexProcess.SERVER0;
        LorvavexProcess.FORM = _LorvavexProcess.FORM;
        LorvavexProcess.SERVER0IP = _LorvavexProcess.SERVER0IP;
        LorvavexProcess.SERVER0PORT = _LorvavexProcess.SERVER0PORT;
      }
    }
    /// <summary>
    /// Each call creates a new callback object, so any handler attached to the previous one stops
    /// receiving events. All of its events are routed through Callback_GralCallBack.
    /// </summary>
    public virtual void SetThread()
    {
      callback = new CLS_BackgroundCallBack();
      callback.GralCallBack += new EventHandler<CLS_BackgroundResponse>(Callback_GralCallBack);
    }
    /// <summary>
    /// These setters do nothing while LorvavexProcess is null. Changing FORM decides whether the
    /// Start methods use a thread and whether events reach OnCallback.
    /// </summary>
    public virtual void SetIsAuto(bool _IsAuto)
    {
      if (LorvavexProcess != null)
      {
        LorvavexProcess.ISAUTO = _IsAuto;
      }
    }
    public virtual void SetWithServer0(bool _Withserver0)
    {
      if (LorvavexProcess != null)
      {
        LorvavexProcess.SERVER0 = _Withserver0;
      }
    }
    public virtual void SetWithForm(bool _WithForm)
    {
      if (LorvavexProcess != null)
      {
        LorvavexProcess.FORM = _WithForm;
      }
    }
    /// <summary>
    /// Creates the list on first use. HasError stays true until a Start method clears the list
    /// after its run.
    /// </summary>
    public virtual void AddError(string _error)
    {
      if (ErrorList == null)
      {
        ErrorList = new List<string>();
      }
      ErrorList.Add(_error);
      HasError = true;
    }
    /// <summary>
    /// Disconnects only when a client exists and SERVER0 is set. It then hides the loading control
    /// and shows every error joined with no separator; for example, ["A: x", "B: y"] is sent as "A:
    /// x B: y" without any space between them, that is "A: xB: y".
    /// </summary>
    public virtual void StopByError()
    {
      if (ErrorList == null)
      {
        ErrorList = new List<string>();
      }
      if (S0Client != null)
      {
        // LorvavexProcess is read without a null check; it is set by every constructor before this
        // can be reached.
        if (LorvavexProcess.SERVER0 == true)
        {
          S0Client.Disconnect();
        }
        
      }
      callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });//ocontrol que bloquea
      callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWERROR", MssgGral = string.Concat(ErrorList) });//controlar desde aqui el mensaje a mandar 
    }
    /// <summary>
    /// Ends with the same disconnect rule as StopByError, but shows the given message instead of
    /// the error list.
    /// </summary>
    public virtual void Finish(string _mssg)
    {
      if (S0Client != null)
      {
        if (LorvavexProcess.SERVER0 == true)
        {
          S0Client.Disconnect();
        }

      }
      callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });//ocontrol que bloquea
      callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWMSSG", MssgGral = _mssg });//controlar desde aqui el mensaje a mandar 
    }

    /// <summary>
    /// NumeroPaso and DescripcionPaso make up the UpdateProcess answer in SzClient_OnResquest, as
    /// "NumeroPaso: DescripcionPaso".
    /// </summary>
    public string DescripcionPaso = string.Empty;
    public string NumeroPaso = string.Empty;
    public string IDProcess_ZS = "";

    /// <summary>
    /// When this is null, both SendFeedBackToServerZero overloads do nothing.
    /// </summary>
    public LORVAVEX.PROCNASA.BusinessLayer.CLS_AssemblyManager.FeedBack AssemblyFeedBack { get; set; }
    public void SendFeedBackToServerZero(string description)
    {
      if (AssemblyFeedBack != null)
      {
        LORVAVEX.PROCNASA.BusinessLayer.CLS_AssemblyManager.FeedBackInfo oFeedBackInfo = new LORVAVEX.PROCNASA.BusinessLayer.CLS_AssemblyManager.FeedBackInfo() { Description = description };
        AssemblyFeedBack.SendFeedBack(oFeedBackInfo);
      }
    }
    private void SendFeedBackToServerZero(string caption, string description, int progress)
    {
      if (AssemblyFeedBack != null)
      {
        LORVAVEX.PROCNASA.BusinessLayer.CLS_AssemblyManager.FeedBackInfo oFeedBackInfo = new LORVAVEX.PROCNASA.BusinessLayer.CLS_AssemblyManager.FeedBackInfo() { Caption = caption, Description = description, Progress = progress };
        AssemblyFeedBack.SendFeedBack(oFeedBackInfo);
      }
    }

    /// <summary>
    /// Run filters. Year 0 means from the earliest year with data up to the current year, Month 0
    /// means all twelve months, and ProjectID 0 means every permitted project. ReconcileMetaVsCFDI
    /// resets all three to 0 when it ends, so set them before each run.
    /// </summary>
    public int Year { get; set; }
    public int Month { get; set; }
    public int ProjectID { get; set; }
    /// <summary>
    /// Selects the lightweight audit classes (daily CFDI data) instead of the full ones in every
    /// worker.
    /// </summary>
    public bool LightweightMode { get; set; }
    private bool IsCentral { get; set; } = true;
    /// <summary>
    /// Starts with the global system connection. Each worker then recomputes it from IsCentral and
    /// the user's permission config.
    /// </summary>
    private string CentralConnectionString { get; set; } = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;

    /// <summary>
    /// Nothing runs when LorvavexProcess is null. In form mode CallBackFunction runs on the worker
    /// thread after the reconciliation finishes; inline mode does not call it.
    /// </summary>
    public virtual void StartReconcileMetaVsCFDI(Action CallBackFunction)
    {
      if (LorvavexProcess!=null)
      {
        if (LorvavexProcess.FORM)
        {
          callback.RunMethod(new Thread(() =>
          {
            ReconcileMetaVsCFDI();
            CallBackFunction();
          }));
        }
        else
        {
          ReconcileMetaVsCFDI();
          // Example: with no errors strResult is "0|true|OK|||||||"; with ErrorList ["X"] it is
          // "0|false|X|||||||".
          strResult = string.Format("{0}|{1}|{2}|||||||", 0, ((HasError) ? "false" : "true"), (HasError) ? string.Concat(ErrorList) : "OK");//control que sustituye a %RESULT% antes solo era de acepar o no, false = process stoped
        }
        // Clears the errors so the next Start call begins with HasError false.
        if (ErrorList != null)
        {
          if (ErrorList.Count > 0)
          {
            ErrorList = new List<string>();//se regresa a inicio
            HasError = false;
          }
        }
      }
    }

    /// <summary>
    /// Turns a false _result into an exception so that HasError is set and StopByError runs in
    /// finally. The message string returned by the inner method is discarded here. The early "no
    /// projects" return leaves _result true, so that case still ends with FINISHED.
    /// </summary>
    public virtual void ReconcileMetaVsCFDI()
    {
        bool _result = true;
        try
        {
            ReconcileMetaVsCFDI(ref _result);

            if (!_result)
            {
                throw new Exception();
            }

            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });//controlar que se abre
           callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "FINISHED" });
        }
        catch (Exception)
        {
            HasError = true;
        }
        finally
        {
            if (HasError == true)
            {
                StopByError();
            }

        }
    }
    /// <summary>
    /// Walks every selected project and year-month, skips months already balanced and closed, and
    /// reruns the reconciliation for the rest. It saves a summary record and a log record for each
    /// of those months, then sends the summaries. It returns accumulated notices, or the exception
    /// message on failure with _result set false.
    /// </summary>
    public string ReconcileMetaVsCFDI(ref bool _result)
    {
      try
      {
        // Disables the UI controls for the whole run; the finally block always re-enables them.
        callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "CONTROLS", BoolValue = false });
        // obtenemos la fecha inicial de inicio de los cuadres
        CLS_CuadresGlobales_AUD_BAL BAL_CAUD = null;
        CLS_CuadresGlobalesLigeros_AUD_BAL BAL_LAUD = null;
        CLS_BitacoraCuadre_AUD_BAL BAL_BAUD = null;
        CLS_BitacoraCuadreLigero_AUD_BAL BAL_LBAUD = null;
        string DBName = string.Empty;
        int iAnio = 1900;
        int iMes = 0;
        // Upper year bound: the current year when Year is 0, otherwise Year itself, so an explicit
        // Year limits the run to that single year.
        int FechaFinAnio = (Year == 0) ? DateTime.Now.Year : Year;
        DateTime FechaIni = new DateTime();
        DateTime FechaFin = new DateTime();
        string _resultado = string.Empty;
        string strsection = string.Empty;
        string _mensaje = string.Empty;
        SendFeedBackToServerZero("Obteniendo lista de proyectos...");
        callback.FireEvent(new CLS_BackgroundResponseInfo
        {
          StepCustom = "SHOWLOADING",
          MssgGral = "Por favor espere...",
          MssgDet = "Obteniendo lista de proyectos..."
        });
        //DataProjectswithPerssion --> Obtiene los proyectos que el usuario tiene permiso
        ProjectPermission oProjectPermission = permissions.GetByUserInitials(LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales);
        // With no projects the method returns the notice but leaves _result unchanged (true). The
        // finally block still resets the filters and re-enables the controls.
        if (oProjectPermission.Projects.Count <= 0)
        {
          SendFeedBackToServerZero("No se encontraron proyectos configurados...");
          callback.FireEvent(new CLS_BackgroundResponseInfo
          {
            StepCustom = "SHOWLOADING",
            MssgGral = "Por favor espere...",
            MssgDet = "No se encontraron proyectos configurados..."
          });
          _mensaje = "No se encontraron proyectos configurados...";
          return _mensaje;
        }

        // A ProjectID that is not in the permitted list yields an empty list, so no months are
        // processed, but the summaries are still sent below.
        List<Project> ProjectsPermissions = (ProjectID == 0) ? oProjectPermission.Projects : oProjectPermission.Projects.FindAll(x => x.Id == ProjectID);
        CentralConnectionString = (IsCentral) ? LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString : oProjectPermission.ProjectConfig.CentralConnectionString;
        // All audit and closing objects share one connection string. LightweightMode picks which
        // of each full/lightweight pair is used in every step.
        BAL_CAUD = new CLS_CuadresGlobales_AUD_BAL(CentralConnectionString);
        BAL_LAUD = new CLS_CuadresGlobalesLigeros_AUD_BAL(CentralConnectionString);
        BAL_BAUD = new CLS_BitacoraCuadre_AUD_BAL(CentralConnectionString);
        BAL_LBAUD = new CLS_BitacoraCuadreLigero_AUD_BAL(CentralConnectionString);
        var BAL_CLOSINGS = new CLS_GlobalClosings_BAL(CentralConnectionString);
        foreach (Project projecto in ProjectsPermissions)
        {
          int _projectid = projecto.Id;
          string _projectname = projecto.Name;
          DBName = projecto.EbookConnectionString;
          SendFeedBackToServerZero("Revisando proyecto " + _projectname);
          callback.FireEvent(new CLS_BackgroundResponseInfo
          {
            StepCustom = "SHOWLOADING",
            MssgGral = "Espere un momento...",
            MssgDet = "Revisando proyecto " + _projectname
          });

          CLS_Book _oBook = new CLS_Book() { ConnectionString = DBName };
          // A project is skipped only when both books are missing; having either one is enough to
          // process it. The skip is noted in the returned message.
          if (!_oBook.ChkifBookExists("gMaestraSAT") && !_oBook.ChkifBookExists("gMetadatosSAT"))
          {
            _mensaje = _mensaje + "El proyecto " + _projectname + " no contiene el Book gMaestraSAT o gMetadatosSAT" + "\n";
            continue;
          }

          
          // The company RFC from the project database is stored as Empresa on every log record
          // written for this project.
          string _rfc = new CLS_CompaniaBAL() { ConnectionString = DBName }.GetCompaniaInfo().Rfc;
          //obtenemos la fecha inicial de la tabla de maestra SAT

          int minAnioInigMaestra = 0;
          // Earliest year with data: from the daily CFDI table in lightweight mode, otherwise from
          // the master table through the central audit object.
          if (LightweightMode)
          {
            CLS_SatCfdiDiario_BAL clsSatCfdiDiarioBal = new CLS_SatCfdiDiario_BAL(projecto.EbookConnectionString);
            minAnioInigMaestra = clsSatCfdiDiarioBal.GetMinYear();
          }
          else
          {
            minAnioInigMaestra = BAL_CAUD.GetAnioInigMaestra(DBName);
          }

          // Example: with Year 0, an earliest year of 2019 and a current year of 2024, the loop
          // covers 2019 to 2024. With Year 2022 it covers only 2022.
          iAnio = Year == 0 ? minAnioInigMaestra : Year;
          
          
          // An earliest year of 0 means no data, so the project is skipped. This can only happen
          // when Year is 0.
          if (iAnio == 0)
          {
            continue;
          }

          // Month 0 gives the range 1..12; any other value gives that single month.
          int _mesini = (Month == 0) ? 1 : Month;
          int _mesfin = (Month == 0) ? 12 : Month;
          for (int _anio = iAnio; _anio <= FechaFinAnio; _anio++)
          {
            for (int _mes = _mesini; _mes <= _mesfin; _mes++)
            {

              // consultamos el cuadre del mes
              CLS_CuadresGlobales_AUD_Info CAUD_Info = null;
              if (!LightweightMode)
              {
                CAUD_Info = BAL_CAUD.GetEntityObjectbyAnioMesProjectId(_anio, _mes, _projectid);
              }
              else
              {
                CAUD_Info = BAL_LAUD.GetEntityObjectbyAnioMesProjectId(_anio, _mes, _projectid);
              }
              // consultamos si ya se revisó el cuadre del mes
              CLS_BitacoraCuadre_AUD_Info BAUD_Info = null;
              if (!LightweightMode)
              {
                // Log records are keyed by the month label from ConverMes (3 gives "03. Marzo"),
                // while summaries and closings use the month number.
                BAUD_Info = BAL_BAUD.GetEntityObjectbyAnioMesProjectId(_anio, ConverMes(_mes), _projectid);
              }
              else
              {
                BAUD_Info = BAL_LBAUD.GetEntityObjectbyAnioMesProjectId(_anio, ConverMes(_mes), _projectid);
              }

              var globalClosing = BAL_CLOSINGS.GetEntityObjectByYearMonthAndProjectID(_anio, _mes, _projectid);
              // A month is skipped only when the summary is closed, the log is balanced and a
              // global closing exists and is closed. Example: closed summary and balanced log but
              // no global closing means the month is processed again.
              if (CAUD_Info == null || !CAUD_Info.Cerrado || BAUD_Info == null || !BAUD_Info.Cuadrado || globalClosing == null || !globalClosing.IsClosed)
              {
                try
                {
                  // Example for February 2024: FechaIni is 2024-02-01, FechaFin becomes
                  // 2024-03-01, and auxFechaFin is 2024-02-29 23:59:59, which is stored as the
                  // log's end date.
                  FechaIni = new DateTime(_anio, _mes, 1);
                  FechaFin = new DateTime(_anio, _mes, DateTime.DaysInMonth(_anio, _mes));
                  FechaFin = FechaFin.AddDays(1); // se le agrega un dia mas
                  var auxFechaFin = FechaFin.AddSeconds(-1);
                  SendFeedBackToServerZero(string.Format("Validando Año: {0} y Mes: {1} de {2}", _anio, _mes, _projectname));
                  callback.FireEvent(new CLS_BackgroundResponseInfo
                  {
                    StepCustom = "SHOWLOADING",
                    MssgGral = "Validando...",
                    MssgDet = string.Format("Año: {0} y Mes: {1} de {2}", _anio, _mes, _projectname)
                  });

                  // Creating blank objects gives the full query its starting counts and makes sure
                  // the finally block always has a log record to save.
                  if (BAUD_Info == null)
                  {
                    BAUD_Info = new CLS_BitacoraCuadre_AUD_Info();
                  }


                  if (CAUD_Info == null)
                  {
                    CAUD_Info = new CLS_CuadresGlobales_AUD_Info();
                  }

                  DataTable queryExec = null;
                  if (!LightweightMode)
                  {
                    // The full query receives the previously logged metadata and CFDI counts and
                    // the summary percentage; the lightweight query receives no earlier values.
                    queryExec = BAL_CAUD.ExecReconcileMetaVsCFD(_anio, _mes, _projectid, _projectname, BAUD_Info.Metadatos, BAUD_Info.CFDI, CAUD_Info.Porcentaje, DBName, ref strsection);
                  }
                  else
                  {
                    queryExec = BAL_LAUD.ExecReconcileSATDiarioVsCFD(_anio, _mes, _projectid, _projectname, DBName, ref strsection);
                  }
                  // strsection comes back by reference; when it is non-blank it is added as a line
                  // of the returned message.
                  if (!string.IsNullOrWhiteSpace(strsection))
                  {
                    _mensaje = _mensaje + strsection + "\n";
                  }


                  // With no rows, a placeholder row of zeros and false flags is used so that
                  // Rows[0] exists. NUEVOS is then false, and Fha_Nuevos_CFDI gets
                  // DateTime.MinValue.
                  if (queryExec == null || queryExec.Rows.Count == 0)
                    queryExec = EmptyTable(_anio, _mes, ConverMes(_mes), _projectname, _projectid);
                  // The flag is converted through its string form, so the cell must read as "True"
                  // or "False".
                  bool _isthereanynews = Convert.ToBoolean(queryExec.Rows[0]["NUEVOS"].ToString());
                  // convertimos el datatable a objeto
                  if (!LightweightMode)
                  {
                    // Maps the first row onto the CAUD_Info passed in; the log counts below are
                    // copied from the mapped result.
                    CAUD_Info = BAL_CAUD.GetEntityObjectWithOutNUM_DOC(queryExec.Rows[0], CAUD_Info);
                  }
                  else
                  {
                    CAUD_Info = BAL_LAUD.GetEntityObjectWithOutNUM_DOC(queryExec.Rows[0], CAUD_Info);
                  }

                  BAUD_Info.ProjectId = _projectid;
                  BAUD_Info.Anio = _anio;
                  BAUD_Info.Mes = ConverMes(_mes);
                  BAUD_Info.Metadatos = CAUD_Info.Metadatos;
                  BAUD_Info.CFDI = CAUD_Info.CFDI;
                  BAUD_Info.FechaVerificacion = DateTime.Now.Date;
                  BAUD_Info.Fha_Nuevos_CFDI = (_isthereanynews) ? DateTime.Now.Date : DateTime.MinValue;
                  BAUD_Info.Proyecto = _projectname;
                  BAUD_Info.Empresa = _rfc;
                  BAUD_Info.FechaInicio = FechaIni;
                  BAUD_Info.FechaFin = auxFechaFin;
                  BAUD_Info.Resultado = "Ok";
                  BAUD_Info.Mensaje = "Ok";
                  // The log's Cuadrado mirrors the summary's Cerrado. The skip test above reads
                  // both on the next run.
                  BAUD_Info.Cuadrado = CAUD_Info.Cerrado;
                  if (!LightweightMode)
                  {
                    // The summary is saved inside try and the log in finally, so a failed month
                    // still writes a log record with Resultado "Error" and the exception message.
                    CAUD_Info.Id = BAL_CAUD.Save(CAUD_Info);
                  }
                  else
                  {
                    CAUD_Info.Id = BAL_LAUD.Save(CAUD_Info);
                  }
                }
                catch (Exception ex)
                {
                  // A failure inside one month is written to that month's log only. It does not
                  // set HasError and does not stop the loop.
                  BAUD_Info.Resultado = "Error";
                  BAUD_Info.Mensaje = ex.Message;
                }
                finally
                {
                  // An exception from saving the log is not caught here and ends the whole run
                  // through the outer catch.
                  if (!LightweightMode)
                  {
                    BAUD_Info.Id = BAL_BAUD.Save(BAUD_Info);
                  }
                  else
                  {
                    BAUD_Info.Id = BAL_LBAUD.Save(BAUD_Info);
                  }
                }

              }
            }
          }
        }

        // Sends the summaries with the filter values of this run, before finally resets them to 0.
        if (!LightweightMode)
        {
          BAL_CAUD.SendCuadresGlobales(Year, Month, ProjectID);
        }
        else
        {
          BAL_LAUD.SendCuadresGlobalesLigeros(Year, Month, ProjectID);
        }

        _result = true;
        return _mensaje;
      }
      catch (Exception ex) 
      {
        // The wrapper sees _result false and raises StopByError with this message included.
        _result = false;
        AddError("ReconcileMetaVsCFDI: " + ex.Message);
        return ex.Message;
      }
      finally
      {
        // Runs on success and on failure, so a later run with no filters set covers all years,
        // months and projects.
        Year = 0;
        Month = 0;
        ProjectID = 0;
        callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "CONTROLS", BoolValue = true });
      }
    }
    /// <summary>
    /// Maps 1..12 to a numbered Spanish month label such as "01. Enero". Any other value returns an
    /// empty string.
    /// </summary>
    public string ConverMes(int Mes)
    {
      try
      {
        string Temp = "";
        switch (Mes)
        {
          case 1:
            Temp = "01. Enero";
            break;
          case 2:
            Temp = "02. Febrero";
            break;
          case 3:
            Temp = "03. Marzo";
            break;
          case 4:
            Temp = "04. Abril";
            break;
          case 5:
            Temp = "05. Mayo";
            break;
          case 6:
            Temp = "06. Junio";
            break;
          case 7:
            Temp = "07. Julio";
            break;
          case 8:
            Temp = "08. Agosto";
            break;
          case 9:
            Temp = "09. Septiembre";
            break;
          case 10:
            Temp = "10. Octubre";
            break;
          case 11:
            Temp = "11. Noviembre";
            break;
          case 12:
            Temp = "12. Diciembre";
            break;
        }

        return Temp;
      }
      catch (Exception ex)
      {
        throw new Exception("ConverMes: "+ex.Message);
      }
    }
    /// <summary>
    /// Builds a one-row table shaped like the reconciliation result. The values in Rows.Add follow
    /// the column order: the given year, month number, label, project name and id, with zero counts
    /// and every flag false.
    /// </summary>
    public DataTable EmptyTable(int Anio, int NumMes,string Mes, string Proyecto, int ProjectID)
    {
      try
      {
        DataTable BD_Table = new DataTable();
        BD_Table.Columns.Add("ANIO", typeof(int));
        BD_Table.Columns.Add("NUMEROMES", typeof(float));
        BD_Table.Columns.Add("MES", typeof(string));
        BD_Table.Columns.Add("PORCENTAJE", typeof(float));
        BD_Table.Columns.Add("PROYECTO", typeof(string));
        BD_Table.Columns.Add("PROJECTID", typeof(int));
        BD_Table.Columns.Add("METADATOSCOMPLETOS", typeof(bool));
        BD_Table.Columns.Add("PORCENTAJEMETADATOS", typeof(float));
        BD_Table.Columns.Add("METADATOS", typeof(int));
        BD_Table.Columns.Add("TOTALMETADATOS", typeof(int));
        BD_Table.Columns.Add("CFDI", typeof(int));
        BD_Table.Columns.Add("TOTALCFDI", typeof(int));
        BD_Table.Columns.Add("METADATOSCANCELADOS", typeof(int));
        BD_Table.Columns.Add("CFDICANCELADOS", typeof(int));
        BD_Table.Columns.Add("METADATOSVIGENTES", typeof(int));
        BD_Table.Columns.Add("CFDIVIGENTES", typeof(int));
        BD_Table.Columns.Add("CUADRACANTIDAD", typeof(bool));
        BD_Table.Columns.Add("CUADRATOTAL", typeof(bool));
        BD_Table.Columns.Add("CUADRACANCELADOS", typeof(bool));
        BD_Table.Columns.Add("CUADRAVIGENTES", typeof(bool));
        BD_Table.Columns.Add("CERRADO", typeof(bool));
        BD_Table.Columns.Add("NUEVOS", typeof(bool));
        BD_Table.Rows.Add(Anio, NumMes, Mes, 0, Proyecto, ProjectID, false, 0, 0, 0, 0, 0, 0, 0, 0, 0, false, false, false, false, false, false);
        return BD_Table;
      }
      catch (Exception ex)
      {
        throw new Exception("EmptyTable: "+ex.Message);
      }
      

    }
    /// <summary>
    /// Same threaded or inline choice and error reset as StartReconcileMetaVsCFDI, but without a
    /// completion callback.
    /// </summary>
    public virtual void StartSearchYear(int Anio, int ProjectId)
    {
      if (LorvavexProcess.FORM)
      {
        callback.RunMethod(new Thread(() =>
        {
          SearchYear(Anio, ProjectId);
        }));
      }
      else
      {
        SearchYear(Anio, ProjectId);
        strResult = string.Format("{0}|{1}|{2}|||||||", 0, ((HasError) ? "false" : "true"), (HasError) ? string.Concat(ErrorList) : "OK");//control que sustituye a %RESULT% antes solo era de acepar o no, false = process stoped
      }
      if (ErrorList != null)
      {
        if (ErrorList.Count > 0)
        {
          ErrorList = new List<string>();//se regresa a inicio
          HasError = false;
        }
      }
    }
    /// <summary>
    /// Disables the controls, fetches the year's summaries, then reads the last verification date.
    /// That read must come after the inner SearchYear, because the inner call sets
    /// CentralConnectionString. The table and date go to the UI with SETDATASOURCE. The finally
    /// block always re-enables the controls.
    /// </summary>
    public virtual void SearchYear(int Anio, int ProjectId)
    {
      bool _result = true;
      DataTable _Consulta = new DataTable();
      try
      {
        callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "CONTROLS", BoolValue = false });
        callback.FireEvent(new CLS_BackgroundResponseInfo()
        {
          StepCustom = "SHOWLOADING",
          MssgGral = "Por favor espere...",
          MssgDet = "Iniciando busqueda..."
        });
        _Consulta = SearchYear(Anio, ProjectId, ref _result);
        string lastVerification = string.Empty;
        if (!LightweightMode)
        {
          lastVerification = new CLS_BitacoraCuadre_AUD_BAL(CentralConnectionString).GetLastVerification(Anio);
        }
        else
        {
          lastVerification = new CLS_BitacoraCuadreLigero_AUD_BAL(CentralConnectionString).GetLastVerification(Anio);
        }

        if (!_result)
        {
          throw new Exception();
        }
        callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SETDATASOURCE", TableValue = _Consulta, StrValue = lastVerification });//controlar que se abre
        callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });//controlar que se abre
        callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "FINISHED" });
        return; 
      }
      catch (Exception)
      {
        HasError = true;
        return;
      }
      finally
      {
        if (HasError == true)
        {
          StopByError();
        }
        callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "CONTROLS", BoolValue = true });
      }
    }
    /// <summary>
    /// ProjectId 0 merges the summaries of every permitted project into one table, skipping null
    /// and empty results; any other id queries that project alone. The Year property is not used
    /// here, only the Anio argument.
    /// </summary>
    public DataTable SearchYear(int Anio, int ProjectId, ref bool _result)
    {
      try
      {
        DataTable _Consulta = new DataTable();
        ProjectPermission oProjectPermission = permissions.GetByUserInitials(LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales);
        CentralConnectionString = (IsCentral) ? LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString : oProjectPermission.ProjectConfig.CentralConnectionString;
        if (ProjectId == 0)
        {
          DataTable tmp_Consulta;
          foreach (Project oProject in oProjectPermission.Projects)
          {
            callback.FireEvent(new CLS_BackgroundResponseInfo()
            {
              StepCustom = "SHOWLOADING",
              MssgGral = "Por favor espere...",
              MssgDet = "Obteniendo datos de " + oProject.Name + "..."
            });
            tmp_Consulta = null;
            if (!LightweightMode)
            {
              tmp_Consulta = new CLS_CuadresGlobales_AUD_BAL(CentralConnectionString).GetResultByAnioAndProjectID(Anio, oProject.Id);
            }
            else
            {
              tmp_Consulta = new CLS_CuadresGlobalesLigeros_AUD_BAL(CentralConnectionString).GetResultByAnioAndProjectID(Anio, oProject.Id);
            }

            if (tmp_Consulta != null)
            {
              if (tmp_Consulta.Rows.Count > 0)
              {
                // _Consulta starts with no columns, so the first merge also takes on the schema of
                // the result.
                _Consulta.Merge(tmp_Consulta);
              }
            }
          }
        }
        else
        {
          Project oProject = oProjectPermission.Projects.Find(x => x.Id == ProjectId);
          callback.FireEvent(new CLS_BackgroundResponseInfo()
          {
            StepCustom = "SHOWLOADING",
            MssgGral = "Por favor espere...",
            MssgDet = "Obteniendo datos de " + oProject.Name + "..."
          });
          if (!LightweightMode)
          {
            _Consulta = new CLS_CuadresGlobales_AUD_BAL(CentralConnectionString).GetResultByAnioAndProjectID(Anio, ProjectId);
          }
          else
          {
            _Consulta = new CLS_CuadresGlobalesLigeros_AUD_BAL(CentralConnectionString).GetResultByAnioAndProjectID(Anio, ProjectId);
          }
        }
        
        _result = true;
        return _Consulta;
      }
      catch (Exception ex)
      {
        _result = false;
        AddError("SearchYear: " + ex.Message);
        return null;
      }
      
    }
    /// <summary>
    /// Same threaded or inline pattern as the other Start methods, with the same strResult format
    /// and error reset.
    /// </summary>
    public virtual void StartFacturasFaltantes(int Anio, int Mes, string StringMes, int ProjectId, bool Analisis)
    {
      if (LorvavexProcess.FORM)
      {
        callback.RunMethod(new Thread(() =>
        {
          FacturasFaltante(Anio, Mes, StringMes, ProjectId, Analisis);
        }));
      }
      else
      {
        FacturasFaltante(Anio, Mes, StringMes, ProjectId, Analisis);
        strResult = string.Format("{0}|{1}|{2}|||||||", 0, ((HasError) ? "false" : "true"), (HasError) ? string.Concat(ErrorList) : "OK");//control que sustituye a %RESULT% antes solo era de acepar o no, false = process stoped
      }
      if (ErrorList != null)
      {
        if (ErrorList.Count > 0)
        {
          ErrorList = new List<string>();//se regresa a inicio
          HasError = false;
        }
      }
    }

    /// <summary>
    /// Unlike the other wrappers, it sends no CONTROLS or FINISHED events; on success it only hides
    /// the loading control.
    /// </summary>
    public virtual void FacturasFaltante(int Anio, int Mes, string StringMes, int ProjectId, bool Analisis)
    {
      bool _result = true;
      try
      {
        callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgGral = "Por favor espere...", MssgDet = "Obteniendo facturas faltantes...", });
        FacturasFaltante(Anio, Mes, StringMes, ProjectId, Analisis, ref _result);

        if (!_result)
        {
          throw new Exception();
        };
        callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });//controlar que se abre
        return;
      }
      catch (Exception)
      {
        HasError = true;
        return;
      }
      finally
      {
        if (HasError == true)
        {
          StopByError();
        }
      }
    }
    /// <summary>
    /// StringMes is split on spaces and its second word is used as the month name, so it must look
    /// like a ConverMes label: "03. Marzo" gives "Marzo". Analisis picks the message pair, false
    /// for incomplete metadata and true for complete metadata. Rows open the detail form with
    /// SETFORM; an empty table shows a message instead.
    /// </summary>
    public void FacturasFaltante(int Anio, int Mes, string StringMes, int ProjectId, bool Analisis, ref bool _result)
    {
      try
      {
        ProjectPermission oProjectPermission = permissions.GetByUserInitials(LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales);
        CentralConnectionString = (IsCentral) ? LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString : oProjectPermission.ProjectConfig.CentralConnectionString;
        CLS_CuadresGlobales_BAL BAL_C_CG = new CLS_CuadresGlobales_BAL(CentralConnectionString);
        DataTable BD_C_T_TablaFinal = BAL_C_CG.GetDataTableComprobantesFaltantesMultiempresa2(Anio, Mes, ProjectId);
        char[] delimiterChar = { ' ' };
        var d = StringMes.Split(delimiterChar, StringSplitOptions.RemoveEmptyEntries);
        if (!Analisis)
        {
          if (BD_C_T_TablaFinal.Rows.Count > 0)
          {
            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SETFORM", TableValue = BD_C_T_TablaFinal, BoolValue = false, MssgGral = "Metadatos y Comprobantes Incompletos del mes de " + d[1] });
          }
          else
          {
            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWMSSG", MssgGral = "Metadatos Incompletos y Comprobantes Completos del mes de " + d[1] });
          }
        }
        else
        {
          if (BD_C_T_TablaFinal.Rows.Count > 0)
          {
            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SETFORM", TableValue = BD_C_T_TablaFinal, BoolValue = false, MssgGral = "Metadatos Completos y Comprobantes Incompletos del mes de " + d[1] });
          }
          else
          {
            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWMSSG", MssgGral = "Metadatos y Comprobantes Completos del mes de " + d[1] });
          }
        }
        _result = true;
      }
      catch (Exception ex)
      {
        _result = false;
        AddError("FacturasFaltante: " + ex.Message);
      }
    }
    /// <summary>
    /// Drops CONTROLARDESDEAQUI events. It forwards the others to OnCallback only when FORM is
    /// true, so inline runs raise no UI events.
    /// </summary>
    void Callback_GralCallBack(object sender, CLS_BackgroundResponse e)
    {
      if (e.Response.StepCustom == "CONTROLARDESDEAQUI")
      {
        return;
      }
      if (LorvavexProcess != null)
      {
        if (LorvavexProcess.FORM == true)
        {
          OnCallback(this, e.Response);
        }
      }
    }

    /// <summary>
    /// A status of not connected is recorded as an error and ends the run through StopByError.
    /// </summary>
    void Client_OnServerZeroConnection(CLS_ServerZeroClient.ConnectionStatus e)
    {
      if (e.IsConnected == false)
      {
        AddError("No se pudo conectar con ServerZero");
        StopByError();
      }
    }
    /// <summary>
    /// Each answer carries the request id. UpdateProcess reports the current step, and Started,
    /// Stopped and Closed are only acknowledged with a description. Other request types get a
    /// response with default values. Any exception while answering is discarded.
    /// </summary>
    void SzClient_OnResquest(CLS_ServerZeroClient sender, CLS_ServerZeroClient.Request e)
    {
      try
      {
        CLS_ServerZeroClient.Response SvResponse = new CLS_ServerZeroClient.Response(e.Id);
        switch (e.ResquestType)
        {
          case CLS_ServerZeroClient.eRequestType.UpdateProcess:
            SvResponse.OK = true;//indica que la respuesta es correcta
            SvResponse.Description = NumeroPaso + ": " + DescripcionPaso;
            break;
          case CLS_ServerZeroClient.eRequestType.Started:
            SvResponse.OK = true;
            SvResponse.Description = "Proceso iniciado por ServerZero";
            break;
          case CLS_ServerZeroClient.eRequestType.Stopped:
            SvResponse.OK = true;
            SvResponse.Description = "Proceso cancelado por ServerZero";
            break;
          case CLS_ServerZeroClient.eRequestType.Closed:
            SvResponse.OK = true;
            SvResponse.Description = "Cerrado por ServerZero";
            break;
        }
        sender.SendResponse(SvResponse);
      }
      catch { }
    }
  }
}
