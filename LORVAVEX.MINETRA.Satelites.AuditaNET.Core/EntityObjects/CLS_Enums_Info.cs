/*
 * Groups the enumerations shared across AuditaNET as nested types of one class, so callers refer
 * to them as CLS_Enums_Info.X. Apart from ApartmentState, every enum takes implicit values from 0
 * in declaration order. Reordering their members therefore changes any value that is stored or
 * compared as an integer.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    public class CLS_Enums_Info
    {
        /// <summary>
        /// DeleteDocument and SendEmail both put No first, so default(...) and 0 mean No.
        /// </summary>
        public enum DeleteDocument { No, Si }

        public enum SendEmail { No, Si }

        public enum DirectoryMove { PorProcesar, Correctos, Errores }

        /// <summary>
        /// The explicit int values are 0, 1, 2 and 4. No member has 3, so casting 3 to this enum
        /// gives a value with no name.
        /// </summary>
        public enum ApartmentState : int
        {
            MTA = 0,

            STA = 1,

            Unknown = 2,

            Ninguno = 4,
        }

        public enum TypeEvent
        {
            Nuevo,
            Modificar,
            Eliminar
        }

        public enum DocumentSAT
        {            
            Constancia_de_Situacion_Fiscal,
            Opinion_de_Cumplimiento_de_obligaciones_Fiscales
        }

        public enum Origin
        {
            Clientes,
            Proveedores
        }

        public enum TypeReport
        {
            Resumen,
            ConciliacionLayoutVsSAT,
            LayoutSinSAT,
            SATSinLayout,
            VentasGlobales
        }

        public enum DateType
        {
            FechaFacturacion,
            FechaTimbrado
        }

        public enum TypeMove
        {
            LocalToServer,
            ServerToLocal
        }

        public enum Tipo_Errores
        {
            Error_Copiado,
            Error_Verificacion,
            Error_Creacion_CSV
        }

        public enum TypeFile
        {
            CSV_Proveedores_Resumen,
            CSV_Clientes_Resumen,
            CSV_Proveedores_Detallado,
            CSV_Clientes_Detallado,
            TXT_No_Emitidos_Proveedores,
            TXT_No_Emitidos_Clientes,
        }

        public enum TypeCFDI
        {
            Ingreso,
            Egreso
        }

        public enum RequestType
        {
            CFDI,
            Metadatos
        }

        public enum Modulo
        {
            Guardata,
            AuditaNET
        }
        public enum TypeEmail
        {
            Para,
            CC,
            CCO,
        }
    }
}
