using System.Collections.Generic;
using System.Xml.Serialization;
using SATProcessCore.EntityObjects.Management;

namespace SATProcessCore.EntityObjects.Permissions
{
    /// <summary>
    /// A user's permissions: the user (initials, login and password) and the projects granted to
    /// it. It is what Permisos.cfg holds; ProjectConfig, the current project's configuration, is
    /// filled at run time and is not stored.
    /// </summary>
    public class ProjectPermission
    {
        public string UserInitials { get; set; }
        public string UserLogin { get; set; }
        public string UserPassword { get; set; }
        public List<Project> Projects { get; set; } = new List<Project>();

        [XmlIgnore]
        public ProjectConfig ProjectConfig { get; set; }
    }
}
