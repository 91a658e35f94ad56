using LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    /// <summary>
    /// The project variables (settings kept in the eBook database per program and section).
    /// </summary>
    public class CLS_ProjectVariableBAL
    {
        private readonly CLS_ProjectVariableDAL ProjectVariableDAL = new CLS_ProjectVariableDAL();

        /// <summary>
        /// Null when the variable does not exist.
        /// </summary>
        public CLS_ProjectVariableInfo GetProjectVariable(string ProgramName, string SectionName, string ClaveValue)
        {
            return ProjectVariableDAL.GetEntityObject(ProgramName, SectionName, ClaveValue);
        }

        /// <summary>
        /// Adds the variable (Id 0) or updates it; returns its Id.
        /// </summary>
        public int Save(CLS_ProjectVariableInfo Info)
        {
            return Info.Id > 0 ? ProjectVariableDAL.Update(Info) : ProjectVariableDAL.Insert(Info);
        }
    }
}
