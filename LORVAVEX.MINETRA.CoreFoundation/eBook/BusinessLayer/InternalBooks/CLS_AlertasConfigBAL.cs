using LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks
{
    /// <summary>
    /// The alerts shown to the users, one per title.
    /// </summary>
    public class CLS_AlertasConfigBAL
    {
        private readonly CLS_AlertasConfigDAL AlertasConfigDAL = new CLS_AlertasConfigDAL();

        public string ConnectionString
        {
            get { return AlertasConfigDAL.ConnectionString; }
            set { AlertasConfigDAL.ConnectionString = value; }
        }

        /// <summary>
        /// The alert with that title; null when there is none.
        /// </summary>
        public CLS_AlertasConfigInfo GetEntityObject(string Titulo)
        {
            return AlertasConfigDAL.GetEntityObject(Titulo);
        }

        /// <summary>
        /// The Id of the alert with that title; 0 when there is none, so Save adds it.
        /// </summary>
        public int GetId(string Titulo)
        {
            CLS_AlertasConfigInfo Alerta = AlertasConfigDAL.GetEntityObject(Titulo);
            return Alerta == null ? 0 : Alerta.Id;
        }

        /// <summary>
        /// Adds the alert (Id 0) or replaces it; returns its Id.
        /// </summary>
        public int Save(CLS_AlertasConfigInfo Alerta)
        {
            Alerta.Id = AlertasConfigDAL.Save(Alerta);
            return Alerta.Id;
        }
    }
}
