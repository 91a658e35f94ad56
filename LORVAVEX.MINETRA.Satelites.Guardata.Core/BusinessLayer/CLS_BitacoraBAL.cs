using System;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The log of Guardata's imports and changes.
    /// </summary>
    public class CLS_BitacoraBAL
    {
        private readonly CLS_BitacoraDAL BitacoraDAL = new CLS_BitacoraDAL();

        public string ConnectionString
        {
            get { return BitacoraDAL.ConnectionString; }
            set { BitacoraDAL.ConnectionString = value; }
        }

        /// <summary>
        /// Adds the entry with the current user; returns its NUM_DOC.
        /// </summary>
        public int Save(CLS_BitacoraInfo BitacoraInfo)
        {
            if (string.IsNullOrEmpty(BitacoraInfo.Usuario) && PROCNASA.GLOBAL.gUsuario != null)
                BitacoraInfo.Usuario = PROCNASA.GLOBAL.gUsuario.Iniciales;
            BitacoraInfo.Id = BitacoraDAL.Insert(BitacoraInfo);
            return BitacoraInfo.Id;
        }

        /// <summary>
        /// Adds an entry of the event now; returns its NUM_DOC.
        /// </summary>
        public static int PushBitacora(string Evento, string FileName, string XML, int IdgMaestra, string Message, string Origen, string FullFileName = "")
        {
            return new CLS_BitacoraBAL().Save(new CLS_BitacoraInfo
            {
                Evento = Evento,
                FileName = FileName,
                XML = XML,
                IdgMaestra = IdgMaestra,
                Message = Message,
                Origen = Origen,
                FullFileName = FullFileName,
                FechaDeEvento = DateTime.Now
            });
        }

        /// <summary>
        /// The subset that shows the log (of one CFDI, or all with IdgMaestra 0); created the first
        /// time.
        /// </summary>
        public CLS_SubsetInfo GetOrCreateBitacoraSubset(int IdgMaestra)
        {
            string name = IdgMaestra > 0 ? string.Format("Guardata_Bitacora_{0}", IdgMaestra) : "Guardata_Bitacora";
            return new CLS_SubSet { ConnectionString = ConnectionString }.GetOrCreateSubset(name, "Bitácora", BitacoraDAL.GetSelectStatement(IdgMaestra));
        }

        /// <summary>
        /// The import log's book (gBitacora), with the fields CLS_BitacoraDAL writes.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, CLS_BitacoraDAL.m_BookName, "Bitacora de importacion de comprobantes",
                "IdgMaestra:NUMERO:10", "FileName:TEXTO:255", "FullFileName:TEXTO:1000", "XML:TEXTO:4000", "Origen", "Evento", "Message:TEXTO:4000",
                "FechaImportacion:FECHA", "FechaDeEvento:FECHA", "Usuario");
        }

        /// <summary>
        /// Widens the XML and the message of the log to NVARCHAR(MAX).
        /// </summary>
        public void AltergBitacora()
        {
            BitacoraDAL.AlterColumnsToMax("XML", "Message", "FullFileName");
        }
    }
}
