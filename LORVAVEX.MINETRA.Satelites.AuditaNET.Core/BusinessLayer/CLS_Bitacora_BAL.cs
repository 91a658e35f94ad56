using System;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// AuditaNET's import log.
    /// </summary>
    public class CLS_Bitacora_BAL
    {
        private readonly CLS_Bitacora_DAL BitacoraDAL = new CLS_Bitacora_DAL();

        public string ConnectionString
        {
            get { return BitacoraDAL.ConnectionString; }
            set { BitacoraDAL.ConnectionString = value; }
        }

        /// <summary>
        /// Logs the entry; returns its Id.
        /// </summary>
        public int Save(CLS_BitacoraInfo BitacoraInfo)
        {
            BitacoraInfo.Id = BitacoraDAL.Insert(BitacoraInfo);
            return BitacoraInfo.Id;
        }

        /// <summary>
        /// Adds an entry of the event now, by the current user; returns its NUM_DOC.
        /// </summary>
        public static int pushBitacoraSAT(string Evento, string FileName, string XML, int IdgMaestra, string Message, string Origen, string FullFileName = "")
        {
            return new CLS_Bitacora_BAL().Save(new CLS_BitacoraInfo
            {
                Evento = Evento,
                FileName = FileName,
                XML = XML,
                IdgMaestra = IdgMaestra,
                Message = Message,
                Origen = Origen,
                FullFileName = FullFileName,
                FechaDeEvento = DateTime.Now,
                Usuario = PROCNASA.GLOBAL.gUsuario?.Iniciales
            });
        }

        /// <summary>
        /// The subset that shows a log, created the first time: 1 AuditaNET's (gBitacoraSAT), any
        /// other the company's (Guardata's gBitacora).
        /// </summary>
        public CLS_SubsetInfo GetOrCreateBitacoraSubset(int Satellite)
        {
            CLS_SubSet SubSetBAL = new CLS_SubSet { ConnectionString = ConnectionString };
            if (Satellite == 1)
            {
                return SubSetBAL.GetOrCreateSubset("DEFAULT_BITACORA_SAT", "Bitácora de AuditaNET",
                    string.Format("SELECT NUM_DOC AS Id, FechaDeEventoSAT AS FechaDeEvento, EventoSAT AS Evento, FileNameSAT AS FileName, OrigenSAT AS Origen, MessageSAT AS Message, UsuarioSAT AS Usuario, IdgMaestraSAT AS IdgMaestra FROM {0} WHERE NUM_DOC > 0 ORDER BY NUM_DOC DESC",
                        BitacoraDAL.Table(CLS_Bitacora_DAL.BookName)));
            }
            return SubSetBAL.GetOrCreateSubset("DEFAULT_BITACORA", "Bitácora de la empresa",
                string.Format("SELECT NUM_DOC AS Id, FechaDeEvento, Evento, FileName, Origen, Message, Usuario, IdgMaestra FROM {0} WHERE NUM_DOC > 0 ORDER BY NUM_DOC DESC",
                    BitacoraDAL.Table(Guardata.Core.DataLayer.CLS_BitacoraDAL.m_BookName)));
        }

        /// <summary>
        /// The entry with that Id; null when there is none.
        /// </summary>
        public CLS_BitacoraInfo GetEntityObjects(int Id)
        {
            return BitacoraDAL.GetEntityObject(Id);
        }

        /// <summary>
        /// How many entries of the log are older than that date.
        /// </summary>
        public int CountOldRegisters(DateTime ToDate)
        {
            return BitacoraDAL.CountOldRegisters(ToDate);
        }

        /// <summary>
        /// Removes the entries of the log older than that date; returns how many.
        /// </summary>
        public int CleanOldFromDate(DateTime ToDate)
        {
            return BitacoraDAL.DeleteOldRegisters(ToDate);
        }

        /// <summary>
        /// The space the log takes (its "data" column, e.g. "2048 KB").
        /// </summary>
        public DataTable SpaceUsed()
        {
            return BitacoraDAL.SpaceUsed();
        }
    }
}
