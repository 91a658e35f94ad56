using System;
using System.Collections.Generic;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATWSProcess;
using SATProcessCore.EntityObjects.Enums;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess
{
    /// <summary>
    /// Catálogo de estatus de las solicitudes SAT (book Estatus) y los mensajes de sus códigos de
    /// respuesta.
    /// </summary>
    public class CLS_EstatusBAL
    {
        public const string TemplateVersion = "1.0.0.1";
        private readonly CLS_EstatusDAL EstatusDAL;
        private Dictionary<string, string> _DiccionarioCodigos;

        /// <summary>
        /// Los estatus en que una solicitud SAT ya no sigue en proceso: terminó, se detuvo, venció,
        /// se dividió o se descartó.
        /// </summary>
        private static readonly SolicitudSAT.Status[] Finales =
        {
            SolicitudSAT.Status.Finalizado, SolicitudSAT.Status.Rechazada, SolicitudSAT.Status.Vencida, SolicitudSAT.Status.Detenido,
            SolicitudSAT.Status.NoLogrado, SolicitudSAT.Status.Dividida, SolicitudSAT.Status.Expirada,
            SolicitudSAT.Status.DivisionMaximaAlcanzada, SolicitudSAT.Status.Descartada
        };

        public CLS_EstatusBAL(string ConnectionString)
        {
            EstatusDAL = new CLS_EstatusDAL(ConnectionString);
        }

        /// <summary>
        /// Mensaje de cada código de respuesta (del SAT e internos), leído del catálogo la primera vez
        /// que se pide.
        /// </summary>
        public Dictionary<string, string> DiccionarioCodigos
        {
            get
            {
                if (_DiccionarioCodigos == null)
                {
                    _DiccionarioCodigos = EstatusDAL.GetDiccionarioCodigos();
                }
                return _DiccionarioCodigos;
            }
        }

        /// <summary>
        /// Los estatus (como número) de las solicitudes SAT que siguen en proceso.
        /// </summary>
        public static int[] GetEstatus()
        {
            return Enum.GetValues(typeof(SolicitudSAT.Status)).Cast<SolicitudSAT.Status>().Where(x => !Finales.Contains(x)).Select(x => (int)x).ToArray();
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            try
            {
                CLS_BookInfo bookInfo = new CLS_BookInfo
                {
                    Name = CLS_EstatusDAL.BookName,
                    Description = CLS_EstatusDAL.BookName,
                    HeaderTableName = CLS_EstatusDAL.BookName,
                    DetailTableName = CLS_EstatusDAL.BookName + "DET",
                    IsForModule = true
                };
                CLS_Template template = new CLS_Template
                {
                    Version = TemplateVersion,
                    Description = CLS_EstatusDAL.BookName,
                    Fields = CLS_SATWSBookFields.Header("TEstatus,Clave de estatus,NUMERO,0", "Estatus,Estatus,TEXTO,100")
                };
                return new CLS_BookStructure(AssemblyName, bookInfo, CLS_EstatusDAL.BookName, template);
            }
            catch (Exception ex)
            {
                throw new Exception("GetBookStructure: " + ex.Message);
            }
        }
    }
}
