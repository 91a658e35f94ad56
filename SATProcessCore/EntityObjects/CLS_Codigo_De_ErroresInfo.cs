using System;

namespace SATProcessCore.EntityObjects
{
    #region Clases de informacion

    /// <summary>
    /// Clase de informacion de las columnas de la tabla: Codigo_De_Errores
    /// </summary>
    public class CLS_Codigo_De_ErroresInfo
    {
        #region Nombre de las columnas en la tabla
        public class FieldNames
        {
            ///<summary>
            /// Nombre de la columna Id en la tabla
            ///</summary>
             public const string Id = "NUM_DOC";
                      /// <summary>
                      /// Nombre de la columna Codigo en la tabla
                      ///</summary>
             public const string Codigo = "Codigo";
                      /// <summary>
                      /// Nombre de la columna Mensaje en la tabla
                      ///</summary>
             public const string Mensaje = "Mensaje";
                      /// <summary>
                      /// Nombre de la columna Recomendacion en la tabla
                      ///</summary>
             public const string Recomendacion = "Recomendacion";
                      /// <summary>
                      /// Nombre de la columna Tipo en la tabla
                      ///</summary>
             public const string Tipo = "Tipo";
                    }
        #endregion

        #region Atributos de la clase de información
        public int Id { get; set; }
        /// <summary>
        /// The error code is stored as a Double, so readers must convert it rather than compare it
        /// as text or an int.
        /// </summary>
        public Double Codigo { get; set; }
        public String Mensaje { get; set; }
        public String Recomendacion { get; set; }
        public String Tipo { get; set; }
        #endregion

    }
    #endregion
}
