using LORVAVEX.MINETRA.WinForms;
using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// Descarga de comprobantes del SAT en un rango de fechas (opciones ANAQ2 y ANBE).
    /// </summary>
    public class xANC210013 : eBookGeneralRibbonForm
    {
        public xANC210013()
        {
            Name = "xANC210013";
            Text = "Descarga de Comprobantes del SAT por Fechas";
            // Runs after Name is assigned, so the status bar shows this form's name; swapping the
            // two lines would show whatever Name held before.
            FormNameBarStaticItem.Caption = Name;
            Load += xANC210013_Load;
        }

        public DateTime FechaInicialParam { get; set; }

        public DateTime FechaFinalParam { get; set; }

        public bool EmitidosParam { get; set; }

        public bool RecibidosParam { get; set; }

        public string PassParam { get; set; }

        public bool EsDirectoParam { get; set; }

        public bool EsAutoParam { get; set; }

        public int DiasAntesParam { get; set; }

        private void xANC210013_Load(object sender, System.EventArgs e)
        {
            // Callers must set the Param properties before the form loads; unset ones are reported
            // with their defaults (DateTime.MinValue, false, 0).
            SetProgramMessage(string.Format("FechaInicialParam: {0}; FechaFinalParam: {1}; EmitidosParam: {2}; RecibidosParam: {3}; PassParam: {4}; EsDirectoParam: {5}; EsAutoParam: {6}; DiasAntesParam: {7}", FechaInicialParam, FechaFinalParam, EmitidosParam, RecibidosParam, PassParam, EsDirectoParam, EsAutoParam, DiasAntesParam));
        }
    }
}
