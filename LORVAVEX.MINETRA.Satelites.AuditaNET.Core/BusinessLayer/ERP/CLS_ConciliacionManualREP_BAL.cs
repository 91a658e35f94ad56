using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.ERP;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ERP;
using LORVAVEX.PROCNASA.BackgroundTask;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.ERP
{
    /// <summary>
    /// Forces the reconciliation of payments whose data differ from the SAT's, or removes it, with
    /// the reason kept in the history. Each payment done is reported as a FORCE step (IntValue the
    /// report's row, StrValue its DatosCorrectos, Obj the payment with its invoices).
    /// </summary>
    public class CLS_ConciliacionManualREP_BAL
    {
        private readonly CLS_ConciliacionManualREP_DAL HistorialDAL = new CLS_ConciliacionManualREP_DAL();
        private readonly CLS_PagoConciliado_DAL PagoConciliadoDAL = new CLS_PagoConciliado_DAL();

        /// <summary>
        /// Forces the reconciliation of each payment with its Descripcion as the message and clears
        /// the errors.
        /// </summary>
        public void AplicarConciliacionManual(CLS_BackgroundCallBack CallBack, List<CLS_ConciliacionManualREP_Info> Pagos)
        {
            Aplicar(CallBack, Pagos, true);
        }

        /// <summary>
        /// Puts back the messages the payments had before they were forced.
        /// </summary>
        public void EliminarConciliacionManual(CLS_BackgroundCallBack CallBack, List<CLS_ConciliacionManualREP_Info> Pagos)
        {
            Aplicar(CallBack, Pagos, false);
        }

        private void Aplicar(CLS_BackgroundCallBack CallBack, List<CLS_ConciliacionManualREP_Info> Pagos, bool Forzar)
        {
            // Any exception stops the remaining payments and is reported as an ERROR step instead
            // of being thrown. Payments already processed were already reported as FORCE steps.
            try
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "BEGIN" });
                int i = 1;
                foreach (CLS_ConciliacionManualREP_Info pago in Pagos)
                {
                    // The counter starts at 1, so the message reads "Conciliando 1 de n" for the
                    // first payment.
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWSPLASH", MssgGral = "Por favor espere...", MssgDet = string.Format("Conciliando {0} de {1}", i++, Pagos.Count) });
                    string mensajes, errores;
                    if (Forzar)
                    {
                        mensajes = string.Format("Conciliado manualmente: {0}", pago.Descripcion);
                        errores = string.Empty;
                    }
                    else
                    {
                        // The messages saved when it was forced.
                        DataRow forzado = HistorialDAL.GetHistorial(pago.NoDocumentoPago, pago.UUID).AsEnumerable()
                            .FirstOrDefault(r => Convert.ToString(r["Accion"]) == "FORZADO");
                        // Without a FORZADO entry in the history, the messages and errors are set
                        // to empty. Otherwise the first FORZADO row the history returns is used.
                        mensajes = forzado == null ? string.Empty : Convert.ToString(forzado["MensajeAnterior"]);
                        errores = forzado == null ? string.Empty : Convert.ToString(forzado["ErrorAnterior"]);
                    }
                    // The history is read before this insert, so the new entry is not among the
                    // rows searched above.
                    HistorialDAL.Insert(pago);
                    DataTable facturas = PagoConciliadoDAL.SetConciliacionManual(pago.NoDocumentoPago, pago.UUID, Forzar, Forzar ? "SI" : "NO", mensajes, errores);
                    pago.Detalles = facturas.AsEnumerable().Select(r => new CLS_ConciliacionManualFacturasREP_Info
                    {
                        FacturaUUID = Convert.ToString(r["UUIDFactura"]),
                        Mensajes = Convert.ToString(r["Mensajes"]),
                        Errores = Convert.ToString(r["Errores"])
                    }).ToList();
                    // StrValue repeats the flag sent to SetConciliacionManual: SI when forcing, NO
                    // when removing.
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "FORCE", IntValue = pago.Id, MssgGral = mensajes, MssgDet = errores, StrValue = Forzar ? "SI" : "NO", Obj = pago });
                }
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "FINISHED", MssgGral = "Proceso terminado" });
            }
            catch (Exception ex)
            {
                // The message is prefixed with the public operation that failed.
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "ERROR", MssgError = string.Format("{0}: {1}", Forzar ? "AplicarConciliacionManual" : "EliminarConciliacionManual", ex.Message) });
            }
        }

        /// <summary>
        /// The history of the payment (table Historial).
        /// </summary>
        public DataSet getHistorialConciliacion(string NoDocumentoPago, string UUIDPagoSAT)
        {
            DataSet ds = new DataSet();
            DataTable historial = HistorialDAL.GetHistorial(NoDocumentoPago, UUIDPagoSAT);
            // Callers find the table by the name "Historial".
            historial.TableName = "Historial";
            ds.Tables.Add(historial);
            return ds;
        }
    }
}
