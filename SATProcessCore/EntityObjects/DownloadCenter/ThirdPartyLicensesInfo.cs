/*
 * A license record holding validity start and end, order date and number, item, user name and
 * password, license key, version and last verification date. The dates are non-nullable, so an
 * unset date reads as DateTime.MinValue.
 */
using System;

namespace SATProcessCore.EntityObjects.DownloadCenter
{
    public class ThirdPartyLicensesInfo
    {
        public int Id { get; set; }

        /// <summary>Inicio vigencia</summary>
        public DateTime FHA_INICIOVIGENCIA { get; set; }

        /// <summary>Fin de vigencia </summary>
        public DateTime FHA_FINVIGENCIA { get; set; }

        /// <summary>Fecha del pedido</summary>
        public DateTime FHA_PEDIDO { get; set; }

        /// <summary>N° de pedido</summary>
        public string NUM_ORDEN { get; set; }

        /// <summary>Articulo</summary>
        public string ARTICULO { get; set; }

        /// <summary>Usuario</summary>
        public string _USUARIO { get; set; }

        /// <summary>Contraseña</summary>
        public string _CONTRASENIA { get; set; }

        /// <summary>Clave de la licencia</summary>
        public string LICENCIA { get; set; }

        /// <summary>
        /// A string, so ordering versions means parsing it first.
        /// </summary>
        public string VERSION { get; set; }

        ///<summary>Ultima fecha verificada</summary>
        public DateTime FHA_VERIFICACION { get; set; }

        /// <summary>
        /// Every key repeats its property name exactly, including the leading underscores on
        /// _USUARIO and _CONTRASENIA, except Id, which maps to NUM_DOC.
        /// </summary>
        public class FieldNames
        {
            public const string Id = "NUM_DOC";
            public const string FHA_INICIOVIGENCIA = "FHA_INICIOVIGENCIA";
            public const string FHA_FINVIGENCIA = "FHA_FINVIGENCIA";
            public const string FHA_PEDIDO = "FHA_PEDIDO";
            public const string NUM_ORDEN = "NUM_ORDEN";
            public const string ARTICULO = "ARTICULO";
            public const string _USUARIO = "_USUARIO";
            public const string _CONTRASENIA = "_CONTRASENIA";
            public const string LICENCIA = "LICENCIA";
            public const string VERSION = "VERSION";
            public const string FHA_VERIFICACION = "FHA_VERIFICACION";
        }
    }
}
