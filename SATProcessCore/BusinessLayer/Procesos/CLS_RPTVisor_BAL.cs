using System;
using System.Collections.Generic;
using System.Threading;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.PROCNASA.BackgroundTask;
using SATProcessCore.EntityObjects.Procesos;

namespace SATProcessCore.BusinessLayer.Procesos
{
    /// <summary>
    /// The process that brings SAT's viewers' data up to date (the IVA reports read it): it
    /// generates the data of each month from the first year of the generations (or the year it
    /// is given) to the current month, and keeps the date of the last update.
    /// </summary>
    public class CLS_RPTVisor_BAL
    {
        public delegate void Callback(object sender, CLS_BackgroundResponseInfo e);//pasar datos del hilo a la interfaz

        protected CLS_BackgroundCallBack callback;//objeto que maneja el hilo secundario
        public event Callback OnCallback;//evento que utiliza el hilo secundario para regresar valores a la interfaz
        public virtual CLS_LorvavexProcess_Info LorvavexProcess { get; set; }
        public List<string> ErrorList { get; set; }
        public virtual bool HasError { get; set; }

        public CLS_RPTVisor_BAL(CLS_LorvavexProcess_Info _LorvavexProcess, string IDProcess = "")
        {
            LorvavexProcess = _LorvavexProcess ?? new CLS_LorvavexProcess_Info
            {
                Id = 1,
                PROCESSID = IDProcess,
                MODULE = "SATProcess",
                NAME = "Sincronización de Visores SAT",
                DESCRIPTION = "Sincronización de Visores SAT",
                ISAUTO = true,
                SERVER0 = !string.IsNullOrEmpty(IDProcess),
                FORM = false
            };
            callback = new CLS_BackgroundCallBack();
            callback.GralCallBack += Callback_GralCallBack;
        }

        public virtual void SetIsAuto(bool _IsAuto) { LorvavexProcess.ISAUTO = _IsAuto; }
        public virtual void SetWithServer0(bool _Withserver0) { LorvavexProcess.SERVER0 = _Withserver0; }
        public virtual void SetWithForm(bool _WithForm) { LorvavexProcess.FORM = _WithForm; }

        /// <summary>
        /// Generates the viewers' data from January of Anio (the first year of the generations when
        /// 0) to the current month, or only to December of Anio with SoloAnio; with a form it runs
        /// on a background thread. The last update becomes today when every month was generated.
        /// </summary>
        public virtual void StartSyncVisoresSAT(int Anio = 0, bool SoloAnio = false)
        {
            if (LorvavexProcess.FORM)
                callback.RunMethod(new Thread(() =>
                {
                    try { SyncVisoresSAT(Anio, SoloAnio); }
                    catch (Exception ex) { callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "MSG_ERR", MssgDet = ex.Message }); }
                }));
            else
                SyncVisoresSAT(Anio, SoloAnio);
        }

        public virtual void SyncVisoresSAT(int Anio, bool SoloAnio)
        {
            ErrorList = new List<string>();
            HasError = false;
            CLS_VisoresSATBAL VisoresSAT = new CLS_VisoresSATBAL();
            CLS_DefaultProceduresBAL Procedures = new CLS_DefaultProceduresBAL();
            string Usuario = LORVAVEX.PROCNASA.GLOBAL.gUsuario != null ? LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales : string.Empty;

            DateTime Period = new DateTime(Anio > 0 ? Anio : VisoresSAT.GetVarEnvYearInitGeneration(), 1, 1);
            DateTime Last = SoloAnio && Anio > 0 ? new DateTime(Anio, 12, 1) : new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            for (; Period <= Last; Period = Period.AddMonths(1))
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgGral = "Por favor espere...", MssgDet = string.Format("Sincronizando Visores SAT {0:MM/yyyy} ...", Period) });
                try
                {
                    Procedures.GenerarVisoresSAT(Period.Year, Period.Month, Usuario);
                }
                catch (Exception ex)
                {
                    ErrorList.Add(string.Format("{0:MM/yyyy}: {1}", Period, ex.Message));
                    HasError = true;
                }
            }
            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING" });
            if (HasError)
                throw new Exception("StartSyncVisoresSAT: " + string.Join(Environment.NewLine, ErrorList));
            VisoresSAT.SetVarEnvLastUpdate(DateTime.Today);
        }

        private void Callback_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            // Events reach the interface only in form mode, as in the other processes.
            if (LorvavexProcess.FORM && OnCallback != null)
                OnCallback(this, e.Response);
        }
    }
}
