using System;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess
{
    /// <summary>
    /// Catálogo de acciones del motor de solicitudes SAT (book Accion).
    /// </summary>
    public class CLS_AccionBAL
    {
        public const string BookName = "Accion";
        public const string TemplateVersion = "1.0.0.1";
        public string ConnectionString { get; set; }

        public CLS_AccionBAL(string ConnectionString)
        {
            this.ConnectionString = ConnectionString;
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            try
            {
                CLS_BookInfo bookInfo = new CLS_BookInfo
                {
                    Name = BookName,
                    Description = BookName,
                    HeaderTableName = BookName,
                    DetailTableName = BookName + "DET",
                    IsForModule = true
                };
                CLS_Template template = new CLS_Template
                {
                    Version = TemplateVersion,
                    Description = BookName,
                    Fields = CLS_SATWSBookFields.Header("TAccion,Clave de acción,NUMERO,0", "Accion,Acción,TEXTO,100", "Descripcion,Descripción,TEXTO,500")
                };
                return new CLS_BookStructure(AssemblyName, bookInfo, BookName, template);
            }
            catch (Exception ex)
            {
                // Only the message is carried over. The inner exception and its stack trace are
                // not kept.
                throw new Exception("GetBookStructure: " + ex.Message);
            }
        }
    }
}
