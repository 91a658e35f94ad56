/*
 * Describes one package by IdPaquete, with a Downloaded flag, a message, and FieldNames for their
 * column names.
 */
using ConnectorSATCore.EntityObjects.Interfaces;

using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess
{
    #region CLS_PaqueteInfo
    public class CLS_PaqueteInfo : IPaquete
    {
        public CLS_PaqueteInfo() { }

        /// <summary>
        /// Copies only IdPaquete. A null argument leaves it null instead of throwing, and
        /// Downloaded and Message keep their defaults.
        /// </summary>
        public CLS_PaqueteInfo(IPaquete idPaquete)
        {
            this.IdPaquete = idPaquete?.IdPaquete;
        }

        public string IdPaquete { get; set; }

        public bool Downloaded { get; set; }

        public string Message { get; set; }

        #region "Nombre de propiedades"
        public class FieldNames
        {

            public const String IdPaquete = "IdPaquete";

            public const String Downloaded = "Downloaded";

            public const String Message = "Message";

        }
        #endregion
    }
    #endregion
}
