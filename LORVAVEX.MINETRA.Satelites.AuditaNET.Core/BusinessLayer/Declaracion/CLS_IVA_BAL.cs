using System;
using System.Data;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Declaracion;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Declaracion
{
    /// <summary>
    /// Declaracion de IVA: calculo y almacenamiento del IVA del periodo y sus resumenes
    /// </summary>
    public class CLS_IVA_BAL
    {
        private readonly CLS_IVA_DAL IVA_DAL = new CLS_IVA_DAL();

        /// <summary>
        /// Segundos de espera de cada consulta (0: el de la conexion)
        /// </summary>
        public int TimeoutQuery
        {
            get { return IVA_DAL.TimeoutQuery; }
            set { IVA_DAL.TimeoutQuery = value; }
        }

        /// <summary>
        /// Calcula y almacena el IVA del periodo; regresa los registros afectados
        /// </summary>
        public int StartProcessIVA(DateTime fechaInicial, DateTime fechaFinal)
        {
            return IVA_DAL.StartProcessIVA(fechaInicial, fechaFinal);
        }

        public DataTable GetStoredSummaryPerMonthGrouped(int year)
        {
            return IVA_DAL.GetStoredSummaryPerMonthGrouped(year);
        }

        public DataTable GetStoredDetailPerTaxesGrouped(int year, int month)
        {
            return IVA_DAL.GetStoredDetailPerTaxesGrouped(year, month);
        }

        public DataTable GetStoredDetailPerCFDI(DateTime fechaInicial, DateTime fechaFinal)
        {
            return IVA_DAL.GetStoredDetailPerCFDI(fechaInicial, fechaFinal);
        }

        public DataTable GetStructureDetailPerCFDI()
        {
            return IVA_DAL.GetStructureDetailPerCFDI();
        }

        /// <summary>
        /// Borra la sincronizacion previa con el portal del SAT
        /// </summary>
        public int CleanPortalSync()
        {
            return IVA_DAL.CleanPortalSync();
        }
    }
}
