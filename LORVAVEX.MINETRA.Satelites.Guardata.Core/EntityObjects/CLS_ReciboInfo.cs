namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>
    /// A payroll receipt of the book gRecibos (CLS_ReciboDAL): the columns its reports read.
    /// </summary>
    public class CLS_ReciboInfo
    {
        /// <summary>
        /// These are settable properties, not constants, so an instance may point at other column
        /// names.
        /// </summary>
        public class FieldNames
        {
            public string UUID { get; set; } = "UUID";
            public string ClaveNomina { get; set; } = "ClaveNomina";
            public string RFCEmisor { get; set; } = "RFCEmisor";
            public string RFCReceptor { get; set; } = "RFCReceptor";
            public string NombreReceptor { get; set; } = "NombreReceptor";
            public string NumEmpleado { get; set; } = "NumEmpleado";
            public string FechaPago { get; set; } = "FechaPago";
            public string FechaInicialPago { get; set; } = "FechaInicialPago";
            public string FechaFinalPago { get; set; } = "FechaFinalPago";
            public string TotalPercepciones { get; set; } = "TotalPercepciones";
            public string TotalDeducciones { get; set; } = "TotalDeducciones";
            public string TotalOtrosPagos { get; set; } = "TotalOtrosPagos";
            /// <summary>
            /// This is the column that CLS_ReciboDAL.ActualizarComprobanteIdXUUID fills with the
            /// invoice's NUM_DOC.
            /// </summary>
            public string IdComprobante { get; set; } = "IdComprobante";
        }
    }
}
