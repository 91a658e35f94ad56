using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks
{
    /// <summary>
    /// The integrator's configurations (eIntegrador, xEBC860010): which book's companies each one
    /// follows. A module creates its own (eIntegradorClientes...) and its menu opens them by name.
    /// </summary>
    public class CLS_IntegradorConfigBAL
    {
        private readonly CLS_IntegradorConfigDAL IntegradorConfigDAL = new CLS_IntegradorConfigDAL();

        public string ConnectionString
        {
            get { return IntegradorConfigDAL.ConnectionString; }
            set { IntegradorConfigDAL.ConnectionString = value; }
        }

        /// <summary>
        /// The configuration with that name; null when there is none.
        /// </summary>
        public CLS_IntegradorConfigInfo GetEntityObject(string Name)
        {
            return IntegradorConfigDAL.GetEntityObject(Name);
        }

        /// <summary>
        /// Id of the configuration with that name; 0 when there is none.
        /// </summary>
        public int GetId(string Name)
        {
            CLS_IntegradorConfigInfo info = GetEntityObject(Name);
            return info == null ? 0 : info.Id;
        }

        /// <summary>
        /// The configuration with that name, added over that book when missing.
        /// </summary>
        public CLS_IntegradorConfigInfo GetOrCreate(string Name, string Description, string BookName)
        {
            CLS_IntegradorConfigInfo info = GetEntityObject(Name);
            if (info == null)
            {
                info = new CLS_IntegradorConfigInfo { Name = Name, Description = Description, BookName = BookName };
                IntegradorConfigDAL.Insert(info);
            }
            return info;
        }
    }
}
