using System.Collections.Generic;
using System.Globalization;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The foreign trade complement of the CFDI: the complement, its goods and their descriptions.
    /// </summary>
    public class CLS_gComercioExteriorBAL
    {
        /// <summary>
        /// The DAL holds the connection string, and ConnectionString below only forwards to it. Set
        /// it before any delete, save or verify.
        /// </summary>
        private readonly CLS_gComercioExteriorDAL ComercioExteriorDAL = new CLS_gComercioExteriorDAL();

        public string ConnectionString
        {
            get { return ComercioExteriorDAL.ConnectionString; }
            set { ComercioExteriorDAL.ConnectionString = value; }
        }

        /// <summary>
        /// Deletes the records of that kind (ComercioExterior, Mercancia, DescripcionEspecifica)
        /// under OperacionId, before they are saved again.
        /// </summary>
        public int DeleteComercioExterior(string Kind, int OperacionId)
        {
            return ComercioExteriorDAL.Delete(Kind, OperacionId);
        }

        /// <summary>
        /// OperacionId links each row to its parent whatever the parameter is called. Here the
        /// parent is the CFDI. In Save_Mercancia it is the complement, and in
        /// Save_DescripcionEspecifica it is the good.
        /// </summary>
        public int Save_ComercioExterior(CLS_ComercioExterior ComercioExterior, int IdgMaestra)
        {
            return ComercioExteriorDAL.Insert("ComercioExterior", new List<CLS_FieldValues>
            {
                Value("OperacionId", IdgMaestra), Text("Version", ComercioExterior.Version), Text("TipoOperacion", ComercioExterior.TipoOperacion),
                Text("ClaveDePedimento", ComercioExterior.ClaveDePedimento), Text("Incoterm", ComercioExterior.Incoterm),
                Value("TipoCambioUSD", ComercioExterior.TipoCambioUSD), Value("TotalUSD", ComercioExterior.TotalUSD)
            });
        }

        public int Save_Mercancia(CLS_Mercancia Mercancia, int IdComercioExterior)
        {
            return ComercioExteriorDAL.Insert("Mercancia", new List<CLS_FieldValues>
            {
                Value("OperacionId", IdComercioExterior), Text("NoIdentificacion", Mercancia.NoIdentificacion), Text("FraccionArancelaria", Mercancia.FraccionArancelaria),
                Value("CantidadAduana", Mercancia.CantidadAduana), Text("UnidadAduana", Mercancia.UnidadAduana),
                Value("ValorUnitarioAduana", Mercancia.ValorUnitarioAduana), Value("ValorDolares", Mercancia.ValorDolares)
            });
        }

        public int Save_DescripcionEspecifica(CLS_DescripcionEspecifica Descripcion, int IdMercancia)
        {
            return ComercioExteriorDAL.Insert("DescripcionEspecifica", new List<CLS_FieldValues>
            {
                Value("OperacionId", IdMercancia), Text("Marca", Descripcion.Marca), Text("Modelo", Descripcion.Modelo),
                Text("SubModelo", Descripcion.SubModelo), Text("NumeroSerie", Descripcion.NumeroSerie)
            });
        }

        /// <summary>
        /// A null text is written as an empty string, so the column gets '' rather than no value.
        /// </summary>
        private static CLS_FieldValues Text(string Field, string Value)
        {
            return new CLS_FieldValues(Field, Value ?? string.Empty, ModEnums.FieldType.String);
        }

        /// <summary>
        /// Numbers go out as text formatted with the current culture. For example, 1234.5 is
        /// written "1234.5" under en-US but "1234,5" under es-ES.
        /// </summary>
        private static CLS_FieldValues Value(string Field, object Value)
        {
            return new CLS_FieldValues(Field, System.Convert.ToString(Value, CultureInfo.CurrentCulture), ModEnums.FieldType.Number);
        }
    

        /// <summary>
        /// The book of the foreign trade complement of each CFDI (OperacionId the CFDI), with the
        /// fields Save_ComercioExterior writes.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            // VerifyFieldsComercioExterior adds only the fields listed here. Keep this list in
            // step with the names Save_ComercioExterior writes.
            return CLS_BookStructureBuilder.Build(AssemblyName, CLS_gComercioExteriorDAL.GetBookName("ComercioExterior"), "Complemento de comercio exterior",
                "OperacionId:NUMERO:10", "Version", "TipoOperacion", "ClaveDePedimento", "Incoterm", "TipoCambioUSD:NUMERO", "TotalUSD:NUMERO");
        }

        /// <summary>
        /// The goods of each foreign trade complement (OperacionId the complement).
        /// </summary>
        public CLS_BookStructure GetBookStructure2(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, CLS_gComercioExteriorDAL.GetBookName("Mercancia"), "Mercancias del comercio exterior",
                "OperacionId:NUMERO:10", "NoIdentificacion", "FraccionArancelaria", "CantidadAduana:NUMERO", "UnidadAduana", "ValorUnitarioAduana:NUMERO", "ValorDolares:NUMERO");
        }

        /// <summary>
        /// The specific descriptions of each good (OperacionId the good).
        /// </summary>
        public CLS_BookStructure GetBookStructure3(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, CLS_gComercioExteriorDAL.GetBookName("DescripcionEspecifica"), "Descripciones especificas de las mercancias",
                "OperacionId:NUMERO:10", "Marca", "Modelo", "SubModelo", "NumeroSerie");
        }

        /// <summary>
        /// Adds to the three books of the complement the fields their tables lack.
        /// </summary>
        public void VerifyFieldsComercioExterior()
        {
            // All three books are verified with this object's connection string: the complement
            // first, then its goods, then their descriptions.
            foreach (CLS_BookStructure Book in new[] { GetBookStructure(""), GetBookStructure2(""), GetBookStructure3("") })
                CLS_AssemblyStructure.VerifyBook(Book, ConnectionString);
        }
    }
}
