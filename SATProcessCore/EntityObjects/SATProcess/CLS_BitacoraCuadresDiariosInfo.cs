/*
 * Logs one entry per project with a FechaDescarga, a response message and an integer Estatus.
 * FormField holds display labels with spaces, while FieldNames holds the field names; their Id
 * entries differ most, ID versus NUM_DOC.
 */
using System;
using SATProcessCore.EntityObjects.Enums;

namespace SATProcessCore.EntityObjects.SATProcess
{
    public class CLS_BitacoraCuadresDiariosInfo
    {
        public class FormField
        {
            public const string Id = "ID";
            public const string ProjectID = "Projecto ID";
            public const string FechaDescarga = "Fecha Descarga";
            public const string MsgRespuesta = "Mensaje Respuesta";
            public const string Estatus = "Estado";
        }

        public class FieldNames
        {
            public const string ID = "NUM_DOC";
            public const string ProjectID = "ProjectID";
            public const string FechaDescarga = "FechaDescarga";
            public const string MsgRespuesta = "MsgRespuesta";
            public const string Estatus = "Estatus";
        }

        public int ID { get; set; }
        public int ProjectID { get; set; }
        public DateTime FechaDescarga { get; set; }
        public string MsgRespuesta { get; set; }
        /// <summary>
        /// Estatus is a raw int, not an enum, so this type does not fix its meaning.
        /// </summary>
        public int Estatus { get; set; }
    }
}
