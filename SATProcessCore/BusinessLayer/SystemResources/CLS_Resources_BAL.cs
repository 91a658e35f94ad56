/*
 * Stores resource-check results as JSON in a TEMP folder beside the application and reads them
 * back. AllResourcesSuccess combines the stored results with a live check of whether the service
 * is running. It reports success only when every entry, including that service entry, has Success
 * set to true.
 */
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.Global;
using System;
using System.Collections.Generic;
using System.IO;

namespace SATProcessCore.BusinessLayer.SystemResources
{
    public class CLS_Resources_BAL
    {
        /// <summary>
        /// This is resolved under the application's base directory, so the status file is shared by
        /// everything that runs from that directory.
        /// </summary>
        private string TempPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TEMP");

        private string FileName = "RESOURCE_STATUS.json";

        public void SaveFile(List<CLS_VerifyResources.ResourceInfo> resources)
        {
            if (!Directory.Exists(TempPath))
            {
                Directory.CreateDirectory(TempPath);
            }

            var filePath = Path.Combine(TempPath, FileName);
            var jsonValue = CLS_Json.SerializeObject(resources);

            Funciones.FileWriteAllText(filePath, jsonValue, 10000);
        }

        public List<CLS_VerifyResources.ResourceInfo> ReadFile()
        {
            if (!Directory.Exists(TempPath))
            {
                Directory.CreateDirectory(TempPath);
            }

            var filePath = Path.Combine(TempPath, FileName);

            if (!File.Exists(filePath))
            {
                // A missing file yields null rather than an empty list, so callers must check for
                // it, as AllResourcesSuccess does.
                return default;
            }

            var content = Funciones.FileReadAllText(filePath, 10000);
            // The JSON is read untyped, and each item is treated as a key/value dictionary. Every
            // key below must be present, and "Verifying" must not be null, because it is unboxed
            // to a non-nullable bool.
            var result = CLS_Json.DeserializeObject(content, typeof(object)) as object[];
            var resources = new List<CLS_VerifyResources.ResourceInfo>();

            foreach (var item in result)
            {
                var type = item.GetType();
                var valuesAndKeys = item as Dictionary<string, object>;

                var resource = new CLS_VerifyResources.ResourceInfo((CLS_VerifyResources.eResources)valuesAndKeys["Resource"]);
                resource.Success = (bool?)valuesAndKeys["Success"];
                resource.Verifying = (bool)valuesAndKeys["Verifying"];
                resource.ErrorMessage = valuesAndKeys["ErrorMessage"]?.ToString() ?? string.Empty;

                resources.Add(resource);
            }

            return resources;
        }

        public bool AllResourcesSuccess()
        {
            var defaultResources = ReadFile();

            if (defaultResources == null)
            {
                defaultResources = new List<CLS_VerifyResources.ResourceInfo>();
            }

            // The service entry is always built fresh from a live check and is never read from the
            // file.
            var serviceStatus = new CLS_VerifyResources.ResourceInfo(CLS_VerifyResources.eResources.SERVICE);

            try
            {
                serviceStatus.Success = Service.CLS_GeneralFunctions_BAL.IsServiceRunning();

                if (serviceStatus.Success == false)
                {
                    serviceStatus.ErrorMessage = "El servicio no se está ejecutando";
                }
            }
            catch (Exception ex)
            {
                // An exception while checking the service is recorded as a failure instead of
                // being thrown.
                serviceStatus.Success = false;
                serviceStatus.ErrorMessage = ex.Message;
            }

            defaultResources.Add(serviceStatus);

            // Success values of null count as failures. A stored resource that has not finished
            // verifying therefore makes the whole result false.
            var failedLines = defaultResources.FindAll(x => x.Success != true);

            return !(failedLines.Count > 0);
        }
    }
}
