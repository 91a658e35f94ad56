using System;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using SATProcessCore.EntityObjects.Enums;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess
{
    /// <summary>
    /// Rutas del motor de solicitudes SAT (book rutasolicitudes): la acción que toca a cada estatus.
    /// </summary>
    public class CLS_rutasolicitudesBAL
    {
        /// <summary>
        /// Version written into the book template that GetBookStructure builds.
        /// </summary>
        public const string TemplateVersion = "1.0.0.1";
        private readonly CLS_rutasolicitudesDAL rutasolicitudesDAL;

        public CLS_rutasolicitudesBAL(string ConnectionString)
        {
            rutasolicitudesDAL = new CLS_rutasolicitudesDAL(ConnectionString);
        }

        public Acciones GetNextStep(CLS_SolicitudInfo SolicitudInfo)
        {
            try
            {
                return rutasolicitudesDAL.GetNextStep(SolicitudInfo);
            }
            catch (Exception ex)
            {
                // Only the message travels up, prefixed with the method name; the original
                // exception is not attached as inner exception, so its stack trace is lost here.
                throw new Exception("GetNextStep: " + ex.Message);
            }
        }

        public void GetOrCreateGetNextStep()
        {
            try
            {
                rutasolicitudesDAL.CreateGetNextStep();
            }
            catch (Exception ex)
            {
                throw new Exception("GetOrCreateGetNextStep: " + ex.Message);
            }
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            try
            {
                string book = CLS_rutasolicitudesDAL.BookName;
                // The header table takes the book name and the detail table the same name plus
                // "DET".
                CLS_BookInfo bookInfo = new CLS_BookInfo { Name = book, Description = book, HeaderTableName = book, DetailTableName = book + "DET", IsForModule = true };
                // Each field entry is name, caption, type and length, comma-separated. NUMERO
                // fields carry length 0; resultado is TEXTO of 50.
                CLS_Template template = new CLS_Template
                {
                    Version = TemplateVersion,
                    Description = book,
                    Fields = CLS_SATWSBookFields.Header(
                        CLS_rutasolicitudesInfo.FieldNames.estatus + ",Estatus,NUMERO,0",
                        CLS_rutasolicitudesInfo.FieldNames.estatusN + ",Estatus nuevo,NUMERO,0",
                        CLS_rutasolicitudesInfo.FieldNames.accion + ",Acción,NUMERO,0",
                        CLS_rutasolicitudesInfo.FieldNames.prioridad + ",Prioridad,NUMERO,0",
                        CLS_rutasolicitudesInfo.FieldNames.resultado + ",Resultado,TEXTO,50",
                        CLS_rutasolicitudesInfo.FieldNames.intentos + ",Intentos,NUMERO,0",
                        CLS_rutasolicitudesInfo.FieldNames.TipoIntento + ",Tipo de intento,NUMERO,0",
                        CLS_rutasolicitudesInfo.FieldNames.TotalIntentos + ",Total de intentos,NUMERO,0")
                };
                return new CLS_BookStructure(AssemblyName, bookInfo, book, template);
            }
            catch (Exception ex)
            {
                throw new Exception("GetBookStructure: " + ex.Message);
            }
        }
    }
}
