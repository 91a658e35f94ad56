using System.Collections.Generic;

namespace SATProcessCore.EntityObjects.Updater
{
    /// <summary>
    /// An installation of the suite on this machine, as the updater records it in the licence's
    /// installations file: the folder it is installed in and its modules.
    /// </summary>
    public class Instance
    {
        public string FolderPathInstallation { get; set; }
        public List<Module> Modules { get; set; } = new List<Module>();
    }
}
