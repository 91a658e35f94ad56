using LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.InternalBooks;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks
{
    /// <summary>
    /// The process buttons a program registers (dbbuttons), which alerts and screens start.
    /// </summary>
    public class CLS_Button
    {
        private readonly CLS_ButtonDAL ButtonDAL = new CLS_ButtonDAL();

        public string ConnectionString
        {
            get { return ButtonDAL.ConnectionString; }
            set { ButtonDAL.ConnectionString = value; }
        }

        /// <summary>
        /// The button of that program, section and prompt; null when there is none.
        /// </summary>
        public CLS_ButtonInfo GetEntityObject(string ProgramName, string ProgramSectionName, string Prompt)
        {
            return ButtonDAL.GetEntityObject(ProgramName, ProgramSectionName, Prompt);
        }

        /// <summary>
        /// Adds the button (Id 0) or replaces it; returns its Id.
        /// </summary>
        public int Save(CLS_ButtonInfo Button)
        {
            return ButtonDAL.Save(Button);
        }
    }
}
