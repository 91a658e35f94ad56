/*
 * Process-wide static settings for the service: connection, user, path and status values set by
 * callers, plus a dictionary of monitored projects keyed by int. Download parameters are not
 * cached, and each request goes to the business layer.
 */
using SATProcessCore.BusinessLayer.Configuration.AutomaticDownloadParams;
using SATProcessCore.BusinessLayer.Permissions;
using SATProcessCore.BusinessLayer.Service;
using SATProcessCore.EntityObjects.AutomaticDownloadParams;
using SATProcessCore.EntityObjects.Configuration.Service;
using SATProcessCore.EntityObjects.Enums;
using System;
using System.Collections.Generic;

namespace SATProcessCore.Global
{
    public static class CLS_ServiceSettings
    {
        public static int ServicePort { get; set; }
        public static string ServiceHostName { get; set; }
        public static string ServiceUserInitials { get; set; }
        public static string ServiceUser { get; set; }
        public static string ServiceUserPassword { get; set; }
        public static string ServiceAlias { get; set; }
        public static DateTime ServiceStartDate { get; set; } = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Utc);
        public static string CentralConnectionString { get; set; }
        public static string PathInstallation { get; set; }
        public static string PathExecute { get; set; }

        private static object LockObject = new object();

        private static Dictionary<int, ProjectSettings> _ProjectsMonitored = new Dictionary<int, ProjectSettings>();
        /// <summary>
        /// The lock only guards reading or swapping the dictionary reference. Adding, removing or
        /// enumerating entries on the returned dictionary happens outside it, so callers that share
        /// it across threads must coordinate those operations themselves.
        /// </summary>
        public static Dictionary<int, ProjectSettings> ProjectsMonitored
        {
            get
            {
                lock (LockObject)
                {
                    return _ProjectsMonitored;
                }
            }
            set
            {
                lock (LockObject)
                {
                    _ProjectsMonitored = value;
                }
            }
        }

        public static CLS_ProjectPermissionFactory_BAL.eSourceData SourcePermissions;
        public static CLS_Configuration_Info ConfigurationInfo;
        public static ProcessStatus ServiceStatus { get; set; }

        public static IAutomaticDownloadParamsInfo DownloadParametersByProjectId(int projectId)
        {
            // Builds a new business object with an empty string argument on every call and returns
            // its result for the project id unchanged.
            return new CLS_AutomaticDownloadParams2_BAL("").findOneByProjectId(projectId);
        }
    }
}
