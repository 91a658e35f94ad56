using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks
{
    /// <summary>
    /// The templates of the e-mails the programs send (for example "Plantilla ERP 1").
    /// </summary>
    public class CLS_EmailTemplate
    {
        private readonly CLS_EmailTemplateDAL EmailTemplateDAL = new CLS_EmailTemplateDAL();

        public string ConnectionString
        {
            get { return EmailTemplateDAL.ConnectionString; }
            set { EmailTemplateDAL.ConnectionString = value; }
        }

        /// <summary>
        /// The template with that name; null when there is none.
        /// </summary>
        public CLS_EmailTemplateInfo GetEmailTemplate(string Name)
        {
            return EmailTemplateDAL.GetEntityObject(Name);
        }
    }
}
