using System.Data;

namespace SATProcessCore.EntityObjects.Permissions
{
    /// <summary>
    /// Shape of the projects table handed to the screens: id, name and eBook connection, the same
    /// columns as ProjectConfig.ProjectsTable.
    /// </summary>
    public static class ProjectTable
    {
        public static DataTable GetStructure()
        {
            DataTable table = new DataTable("Projects");
            table.Columns.Add("PROJECTID", typeof(int));
            table.Columns.Add("PROJECTNAME", typeof(string));
            table.Columns.Add("ConnectionString", typeof(string));
            return table;
        }
    }
}
