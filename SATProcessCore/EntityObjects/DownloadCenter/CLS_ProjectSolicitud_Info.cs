/*
 * Pairs a project with start and end dates and a closed-month flag; it has no key table and no
 * behavior.
 */
using SATProcessCore.EntityObjects.Permissions;
using System;

namespace SATProcessCore.EntityObjects.DownloadCenter
{
    public class CLS_ProjectSolicitud_Info
    {
        public Project project { get; set; }
        public DateTime startDate { get; set; }
        public DateTime endDate { get; set; }
        public bool isClosedMonth { get; set; }
    }
}
