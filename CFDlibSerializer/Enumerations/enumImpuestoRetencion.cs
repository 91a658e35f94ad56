namespace CFDlibSerializer.Enumerations
{
    /// <summary>
    /// Enumeración para los tipos de retenciones 
    /// </summary>
    public enum enumImpuestoRetencion
    {
        /// <summary>
        /// Impuesto Sobre la Renta
        /// </summary>
        ISR,

        /// <summary>
        /// Impuesto al Valor Agregado
        /// </summary>
        IVA
    }
}
