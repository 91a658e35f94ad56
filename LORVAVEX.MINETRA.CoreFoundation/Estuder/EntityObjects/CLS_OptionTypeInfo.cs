namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects
{
    /// <summary>
    /// The kinds of element of a screen an entry of the system log (dbBITACORA) was made from.
    /// </summary>
    public class CLS_OptionTypeInfo
    {
        public enum eMinetraElement
        {
            MINETRA_FORM = 0,
            Report = 1,
            Button = 2,
            Option = 3,
            CFDByNomina = 4,
            Tableau = 5,
            Forma = MINETRA_FORM,
            Reporte = Report,
            Botón = Button,
            Boton = Button
        }
    }
}
