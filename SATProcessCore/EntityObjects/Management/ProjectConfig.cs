/*
 * Holds the connection strings, project ids and flags for a central project and a current project,
 * plus a table listing projects.
 */
using System.Data;

namespace SATProcessCore.EntityObjects.Management
{
    public class ProjectConfig
    {
        public DataTable ProjectsTable { get; set; }
        public string CentralConnectionString { get; set; }
        public string CurrentConnectionString { get; set; }
        public int CentralProjectId { get; set; }
        public int CurrentProjectId { get; set; }
        public bool Monitored { get; set; }
        public bool IsCentral { get; set; }
        public bool HasSatProcess { get; set; }
        public string License { get; set; }

        public ProjectConfig()
        {
            // Builds an empty table with PROJECTID, PROJECTNAME and ConnectionString columns.
            // Columns created by name alone hold strings, and a table assigned later through the
            // setter need not have these columns.
            ProjectsTable = new DataTable();
            ProjectsTable.Columns.Add(new DataColumn("PROJECTID"));
            ProjectsTable.Columns.Add(new DataColumn("PROJECTNAME"));
            ProjectsTable.Columns.Add(new DataColumn("ConnectionString"));
            ProjectsTable.Rows.Clear();
        }
    }
}
