using System;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using SATProcessCore.BusinessLayer.Permissions;
using SATProcessCore.EntityObjects.AutomaticDownloadParams;
using SATProcessCore.EntityObjects.Permissions;
using SATProcessCore.Global;
using SATProcessCore.Infraestructure.Repositories;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace SATProcessCore.BusinessLayer.Configuration.AutomaticDownloadParams
{
    /// <summary>
    /// The automatic download parameters of each project (book AutomaticDownloadParams of the central
    /// database): the limits of CFDI and requests, how far requests may be split and how long
    /// metadata live. The central SAT Process service hands out the licence's values.
    /// </summary>
    public class CLS_AutomaticDownloadParams2_BAL
    {
        public const string BookName = "AutomaticDownloadParams";
        private const string TemplateVersion = "1.0.0";
        /// <summary>
        /// Metadata life given to a project that has no parameters yet.
        /// </summary>
        private const int DefaultMetadataLifeHours = 2;

        private readonly AutomaticDownloadParamsRepository Repository;

        public CLS_AutomaticDownloadParams2_BAL(string connectionString)
        {
            Repository = new AutomaticDownloadParamsRepository(BookName, connectionString);
        }

        /// <summary>
        /// The project's parameters; null when it has none.
        /// </summary>
        public IAutomaticDownloadParamsInfo findOneByProjectId(int projectId)
        {
            // If a project has several rows, only the first is read.
            DataTable table = Repository.FindBy(AutomaticDownloadParamsInfo.FieldName.ProjectId, projectId);
            if (table.Rows.Count == 0)
            {
                return null;
            }
            DataRow row = table.Rows[0];
            return new AutomaticDownloadParamsInfo
            {
                Id = ToInt(row[AutomaticDownloadParamsInfo.FieldName.Id]),
                LimiteCfdi = ToInt(row[AutomaticDownloadParamsInfo.FieldName.LimiteCfdi]),
                LimiteSolicitud = ToInt(row[AutomaticDownloadParamsInfo.FieldName.LimiteSolicitud]),
                TotalDivisiones = ToInt(row[AutomaticDownloadParamsInfo.FieldName.TotalDivisiones]),
                LicenseProjectId = ToInt(row[AutomaticDownloadParamsInfo.FieldName.LicenseProjectId]),
                ProjectId = ToInt(row[AutomaticDownloadParamsInfo.FieldName.ProjectId]),
                HorasDeVidaMetadatos = ToInt(row[AutomaticDownloadParamsInfo.FieldName.HorasDeVidaMetadatos]),
                TotalDeDivisionesMetadatos = ToInt(row[AutomaticDownloadParamsInfo.FieldName.TotalDeDivisionesMetadatos]),
                TotalDeVerificaciones = ToInt(row[AutomaticDownloadParamsInfo.FieldName.TotalDeVerificaciones]),
                ContadorDeVerificaciones = ToInt(row[AutomaticDownloadParamsInfo.FieldName.ContadorDeVerificaciones]),
                SplitByDay = row[AutomaticDownloadParamsInfo.FieldName.SplitByDay] != DBNull.Value && Convert.ToBoolean(row[AutomaticDownloadParamsInfo.FieldName.SplitByDay])
            };
        }

        /// <summary>
        /// Takes the licence's limits from the central service and gives them to every project of the
        /// service user that has no parameters yet; with overwrite, also to those that have them.
        /// </summary>
        public void downloadAndCreateParametersByWS(bool overwrite)
        {
            // Nothing is written when the service returns no parameters.
            IAutomaticDownloadParamsInfo service = new AutomaticDownloadParamsWSRepository().findOne();
            if (service == null)
            {
                throw new Exception("El servicio central no devolvió parámetros de descarga automática");
            }
            ProjectPermission permission = CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance().GetByUserInitials(CLS_ServiceSettings.ServiceUserInitials, "");
            // Projects are handled one at a time with a lookup and then an insert or update. A
            // failure midway leaves the earlier projects already written.
            foreach (Project project in permission.Projects)
            {
                IAutomaticDownloadParamsInfo current = findOneByProjectId(project.Id);
                // Without overwrite, existing parameters are left untouched.
                if (current != null && !overwrite)
                {
                    continue;
                }
                // The licence limits always come from the service. The other values keep what the
                // project already had, so overwrite refreshes only the limits. A new project gets
                // defaults: with TotalDivisiones 4 from the service, it gets HorasDeVidaMetadatos
                // 2, TotalDeDivisionesMetadatos 4 and SplitByDay false.
                AutomaticDownloadParamsUpdate values = new AutomaticDownloadParamsUpdate
                {
                    LimiteCfdi = service.LimiteCfdi,
                    LimiteSolicitud = service.LimiteSolicitud,
                    TotalDivisiones = service.TotalDivisiones,
                    LicenseProjectId = Convert.ToInt32(CONFIG.ProjectCode),
                    ProjectId = project.Id,
                    HorasDeVidaMetadatos = current?.HorasDeVidaMetadatos ?? DefaultMetadataLifeHours,
                    TotalDeDivisionesMetadatos = current?.TotalDeDivisionesMetadatos ?? service.TotalDivisiones,
                    TotalDeVerificaciones = current?.TotalDeVerificaciones ?? Properties.Settings.Default.VerificationsCounter,
                    ContadorDeVerificaciones = current?.ContadorDeVerificaciones ?? Properties.Settings.Default.VerificationsCounter,
                    SplitByDay = current?.SplitByDay ?? false
                };
                // Update targets the existing row's Id, not the ProjectId.
                if (current == null)
                {
                    Repository.Insert(values);
                }
                else
                {
                    Repository.Update(current.Id, values);
                }
            }
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            // Each field is given as "name|caption|type". SplitByDay is the only yes/no (SINO)
            // field.
            return CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, BookName, TemplateVersion,
                AutomaticDownloadParamsInfo.FieldName.LimiteCfdi + "|Límite de CFDI|NUMERO",
                AutomaticDownloadParamsInfo.FieldName.LimiteSolicitud + "|Límite por solicitud|NUMERO",
                AutomaticDownloadParamsInfo.FieldName.TotalDivisiones + "|Total de divisiones|NUMERO",
                AutomaticDownloadParamsInfo.FieldName.LicenseProjectId + "|Proyecto de la licencia|NUMERO",
                AutomaticDownloadParamsInfo.FieldName.ProjectId + "|Proyecto|NUMERO",
                AutomaticDownloadParamsInfo.FieldName.HorasDeVidaMetadatos + "|Horas de vida de los metadatos|NUMERO",
                AutomaticDownloadParamsInfo.FieldName.TotalDeDivisionesMetadatos + "|Divisiones de metadatos|NUMERO",
                AutomaticDownloadParamsInfo.FieldName.TotalDeVerificaciones + "|Total de verificaciones|NUMERO",
                AutomaticDownloadParamsInfo.FieldName.ContadorDeVerificaciones + "|Verificaciones hechas|NUMERO",
                AutomaticDownloadParamsInfo.FieldName.SplitByDay + "|Dividir por día|SINO");
        }

        private static int ToInt(object value)
        {
            // For example, DBNull gives 0 and "12" gives 12, while a non-numeric string throws.
            return value == null || value == DBNull.Value ? 0 : Convert.ToInt32(value);
        }
    }
}
