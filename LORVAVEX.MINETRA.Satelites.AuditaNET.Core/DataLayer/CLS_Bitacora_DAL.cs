using System;
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// AuditaNET's import log, book gBitacoraSAT (its columns end in SAT).
    /// </summary>
    public class CLS_Bitacora_DAL
    {
        public const string BookName = "gBitacoraSAT";

        public string ConnectionString { get; set; }

        public CLS_Bitacora_DAL()
        {
            if (CONFIG != null) ConnectionString = CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// Adds the entry; returns its NUM_DOC.
        /// </summary>
        public int Insert(CLS_BitacoraInfo BitacoraInfo)
        {
            List<CLS_FieldValues> FieldValues = new List<CLS_FieldValues>
            {
                new CLS_FieldValues("IdgMaestraSAT", BitacoraInfo.IdgMaestra.ToString(), ModEnums.FieldType.Number),
                new CLS_FieldValues("FileNameSAT", BitacoraInfo.FileName, ModEnums.FieldType.String),
                new CLS_FieldValues("FullFileNameSAT", BitacoraInfo.FullFileName, ModEnums.FieldType.String),
                new CLS_FieldValues("XMLSAT", BitacoraInfo.XML, ModEnums.FieldType.String),
                new CLS_FieldValues("OrigenSAT", BitacoraInfo.Origen, ModEnums.FieldType.String),
                new CLS_FieldValues("EventoSAT", BitacoraInfo.Evento, ModEnums.FieldType.String),
                new CLS_FieldValues("MessageSAT", BitacoraInfo.Message, ModEnums.FieldType.String),
                new CLS_FieldValues("FechaImportacionSAT", BitacoraInfo.FechaImportacion.ToString(), ModEnums.FieldType.Date),
                new CLS_FieldValues("FechaDeEventoSAT", BitacoraInfo.FechaDeEvento.ToString(), ModEnums.FieldType.Date),
                new CLS_FieldValues("UsuarioSAT", BitacoraInfo.Usuario, ModEnums.FieldType.String)
            };
            return Functions.InsertinBook(BookName, FieldValues, null, ConnectionString);
        }
    }
}
