using LORVAVEX.PROCNASA.BusinessLayer;

namespace LORVAVEX.PROCNASA.Classes
{
    /// <summary>
    /// Base of a product's headless entry (CLS_Execute): the product's name and the settings file
    /// its configuration is read from (Lorvavex.sys); each product routes an option code to its
    /// work in MenuOptions.
    /// </summary>
    public abstract class CLS_BaseExecute
    {
        protected abstract string ProductName { get; }

        public string FileSysName { get; set; } = CLS_Config99.DefaultFileSysName;

        protected abstract void MenuOptions(string OptionKey);
    }
}
