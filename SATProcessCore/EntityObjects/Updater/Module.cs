using SATProcessCore.EntityObjects.Enums;

namespace SATProcessCore.EntityObjects.Updater
{
    /// <summary>
    /// A module of an installation: its name, the folder of its files and whether the updater asked
    /// it to stop for an update (UPDATE) or it has stopped (STOPED).
    /// </summary>
    public class Module
    {
        public string Name { get; set; }
        public string FilesPath { get; set; }
        public ProcessStatus ProcessStatus { get; set; }
    }
}
