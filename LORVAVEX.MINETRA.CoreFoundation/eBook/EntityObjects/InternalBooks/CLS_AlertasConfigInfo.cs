namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks
{
    /// <summary>
    /// An alert shown to the users (dbalertasconfig): its title (one alert per title), what it
    /// reports, the instruction of its button and the process button (dbbuttons) it starts;
    /// Activo 1 shows it, 0 hides it.
    /// </summary>
    public class CLS_AlertasConfigInfo
    {
        public int Id { get; set; }
        public string Titulo { get; set; }
        public string Valor { get; set; }
        public string Instrucciones { get; set; }
        public int IdProceso { get; set; }
        public int Activo { get; set; }
    }
}
