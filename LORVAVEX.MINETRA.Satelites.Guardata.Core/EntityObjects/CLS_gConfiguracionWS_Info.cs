namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>
    /// The configuration of the ERP's web service the CFDI are listed from (book gConfiguracionWS):
    /// its address, its credentials and the SIGN and OPTION each request carries.
    /// </summary>
    public class CLS_gConfiguracionWS_Info
    {
        public int Id { get; set; }
        public string URL { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string wsSing { get; set; }
        public string wsOption { get; set; }
    }
}
