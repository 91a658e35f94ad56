namespace LORVAVEX.PROCNASA.DataAccess
{
    /// <summary>
    /// Enumerations shared by the suite's data classes.
    /// </summary>
    public class CLS_ENUMERATORS
    {
        /// <summary>
        /// A yes/no flag whose default is No.
        /// </summary>
        public enum eBoolean
        {
            No,
            Yes
        }
    }
}
