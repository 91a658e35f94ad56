using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.EntityObjects.SATProcess;

namespace SATProcessCore.DataLayer.SATProcess
{
    /// <summary>
    /// The global monthly reconciliation of metadata against invoices (book CuadresGlobales_AUD).
    /// Rows have the lightweight reconciliation's layout, so reads are shared with it; writes go
    /// to this book.
    /// </summary>
    public class CLS_CuadresGlobales_AUD_DAL : CLS_CuadresGlobalesLigeros_AUD_DAL
    {
        /// <summary>
        /// The `new` hides the base BookName; inherited reads go through HeaderTableName, which the
        /// constructor sets to this value.
        /// </summary>
        public new const string BookName = "CuadresGlobales_AUD";

        public CLS_CuadresGlobales_AUD_DAL(string connectionString = "") : base(connectionString)
        {
            // Inherited queries built on HeaderTableName now read this book instead of the
            // lightweight one.
            this.HeaderTableName = BookName;
        }

        /// <summary>
        /// This hides the base Insert and does not override it. A call through a
        /// CLS_CuadresGlobalesLigeros_AUD_DAL reference runs the base method and writes to the base
        /// book.
        /// </summary>
        public new int Insert(CLS_CuadresGlobales_AUD_Info CuadresGlobales_AUD)
        {
            // A null row returns 0 without touching the database. Update behaves the same way.
            if (CuadresGlobales_AUD == null) return 0;
            return Functions.InsertinBook(BookName, GetFields(CuadresGlobales_AUD), null, this.ConnectionString);
        }

        public new int Update(CLS_CuadresGlobales_AUD_Info CuadresGlobales_AUD)
        {
            if (CuadresGlobales_AUD == null) return 0;
            // The row is found by CuadresGlobales_AUD.Id, which GetFields does not send as a
            // field.
            return Functions.UpdateinBook(BookName, GetFields(CuadresGlobales_AUD), null, CuadresGlobales_AUD.Id, this.ConnectionString);
        }

        /// <summary>
        /// Runs the reconciliation procedure of one project's month on its database. The previous
        /// counts and percentage let the procedure tell whether new invoices came (column NUEVOS).
        /// </summary>
        public DataTable ExecReconcileMetaVsCFD(int Anio, int Mes, int ProjectId, string Proyecto, int MetadatosAnteriores, int CFDIAnteriores, double PorcentajeAnterior, string Procedure, string NewConnectionString)
        {
            // The keys are the procedure's parameter names. Hashtable.Add throws on a duplicate
            // key, so each name goes in once.
            Hashtable valueParameters = new Hashtable();
            valueParameters.Add("@ANIO", Anio);
            valueParameters.Add("@MES", Mes);
            valueParameters.Add("@PROJECTID", ProjectId);
            valueParameters.Add("@PROYECTO", Proyecto);
            valueParameters.Add("@METADATOS", MetadatosAnteriores);
            valueParameters.Add("@CFDI", CFDIAnteriores);
            valueParameters.Add("@PORCENTAJE", PorcentajeAnterior);
            // Procedure and NewConnectionString come from the caller, so the same call can run on
            // each project's own database.
            return SqlHelper.GetTableFromStoredProcedure(Procedure, valueParameters, NewConnectionString, 9999);
        }

        private static List<CLS_FieldValues> GetFields(CLS_CuadresGlobales_AUD_Info Info)
        {
            // Flags go as "1"/"0" for Logic fields. Numbers go as text from ToString in the
            // current culture, so Porcentaje 12.5 becomes "12,5" under a comma-decimal culture.
            return new List<CLS_FieldValues>
            {
                new CLS_FieldValues("Anio", Info.Anio.ToString(), ModEnums.FieldType.Double),
                new CLS_FieldValues("ProjectId", Info.ProjectId.ToString(), ModEnums.FieldType.Double),
                new CLS_FieldValues("Proyecto", Info.Proyecto, ModEnums.FieldType.Text),
                new CLS_FieldValues("NumeroMes", Info.NumeroMes.ToString(), ModEnums.FieldType.Double),
                new CLS_FieldValues("Mes", Info.Mes, ModEnums.FieldType.Text),
                new CLS_FieldValues("Porcentaje", Info.Porcentaje.ToString(), ModEnums.FieldType.Double),
                new CLS_FieldValues("MetaDatosCompletos", (Info.MetaDatosCompletos ? 1 : 0).ToString(), ModEnums.FieldType.Logic),
                new CLS_FieldValues("PorcentajeMetadatos", Info.PorcentajeMetadatos.ToString(), ModEnums.FieldType.Double),
                new CLS_FieldValues("Metadatos", Info.Metadatos.ToString(), ModEnums.FieldType.Double),
                new CLS_FieldValues("TotalMetadatos", Info.TotalMetadatos.ToString(), ModEnums.FieldType.Double),
                new CLS_FieldValues("CFDI", Info.CFDI.ToString(), ModEnums.FieldType.Double),
                new CLS_FieldValues("TotalCFDI", Info.TotalCFDI.ToString(), ModEnums.FieldType.Double),
                new CLS_FieldValues("MetadatosCancelados", Info.MetadatosCancelados.ToString(), ModEnums.FieldType.Double),
                new CLS_FieldValues("CFDICancelados", Info.CFDICancelados.ToString(), ModEnums.FieldType.Double),
                new CLS_FieldValues("MetadatosVigentes", Info.MetadatosVigentes.ToString(), ModEnums.FieldType.Double),
                new CLS_FieldValues("CFDIVigentes", Info.CFDIVigentes.ToString(), ModEnums.FieldType.Double),
                new CLS_FieldValues("CuadraCantidad", (Info.CuadraCantidad ? 1 : 0).ToString(), ModEnums.FieldType.Logic),
                new CLS_FieldValues("CuadraTotal", (Info.CuadraTotal ? 1 : 0).ToString(), ModEnums.FieldType.Logic),
                new CLS_FieldValues("CuadraCancelados", (Info.CuadraCancelados ? 1 : 0).ToString(), ModEnums.FieldType.Logic),
                new CLS_FieldValues("CuadraVigentes", (Info.CuadraVigentes ? 1 : 0).ToString(), ModEnums.FieldType.Logic),
                new CLS_FieldValues("Cerrado", (Info.Cerrado ? 1 : 0).ToString(), ModEnums.FieldType.Logic)
            };
        }
    }
}
