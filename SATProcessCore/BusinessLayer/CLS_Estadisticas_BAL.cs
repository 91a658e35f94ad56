using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using SATProcessCore.Global;
using static LORVAVEX.PROCNASA.GLOBAL;
using ProductCheck = SATProcessCore.BusinessLayer.CLS_StatisticalService.CLS_ProductCheck_Info;

namespace SATProcessCore.BusinessLayer
{
    /// <summary>
    /// The service's usage statistics, sent to the statistics service (CLS_StatisticalService) with
    /// the service user's credentials: a check of the product with the satellite's serial key. The
    /// checks the service does not take are kept in StatisticsErrors.xml beside the program, and
    /// StatSendErrors sends them again.
    /// </summary>
    public class CLS_Estadisticas_BAL
    {
        private static readonly object FileLock = new object();
        private static readonly string ErrorsFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StatisticsErrors.xml");
        // The kept check and the service's contract share the type name CLS_ProductCheck_Info: the
        // kept one is written under a name of its own, as XmlSerializer takes no two of one name.
        private static readonly XmlSerializer ErrorsSerializer = new XmlSerializer(typeof(List<ProductCheck>), Overrides());

        private readonly CLS_StatisticalService StatisticalService = new CLS_StatisticalService(CLS_ServiceSettings.ServiceUser, CLS_ServiceSettings.ServiceUserPassword);

        public DateTime GetLastProductVerification(string SerialKey)
        {
            return StatisticalService.GetLastProductVerification(SateliteProductName, SerialKey);
        }

        public void SendStatistics(DateTime Date, string SerialKey)
        {
            ProductCheck Check = new ProductCheck
            {
                Hash = SerialKey,
                Producto = SateliteProductName,
                FechaVerificacion = Date,
                Referencia = CLS_ServiceSettings.ServiceAlias,
                isNew = true
            };
            List<ProductCheck> Failed = StatisticalService.SubmitCheck(new List<ProductCheck> { Check }).FindAll(x => x.Id <= 0);
            if (Failed.Count == 0)
                return;

            lock (FileLock)
            {
                List<ProductCheck> Errors = LoadErrors();
                Errors.AddRange(Failed);
                SaveErrors(Errors);
            }
        }

        /// <summary>
        /// Sends again the checks that failed; those that fail again stay for the next time.
        /// </summary>
        public void StatSendErrors()
        {
            lock (FileLock)
            {
                List<ProductCheck> Errors = LoadErrors();
                if (Errors.Count == 0)
                    return;

                SaveErrors(StatisticalService.SubmitCheck(Errors).FindAll(x => x.Id <= 0));
            }
        }

        private static List<ProductCheck> LoadErrors()
        {
            if (!File.Exists(ErrorsFileName))
                return new List<ProductCheck>();

            using (StreamReader Rd = new StreamReader(ErrorsFileName))
            {
                return (List<ProductCheck>)ErrorsSerializer.Deserialize(Rd);
            }
        }

        private static void SaveErrors(List<ProductCheck> Errors)
        {
            if (Errors.Count == 0)
            {
                File.Delete(ErrorsFileName);
                return;
            }

            using (StreamWriter Wr = new StreamWriter(ErrorsFileName))
            {
                ErrorsSerializer.Serialize(Wr, Errors);
            }
        }

        private static XmlAttributeOverrides Overrides()
        {
            XmlAttributeOverrides Overrides = new XmlAttributeOverrides();
            Overrides.Add(typeof(ProductCheck), new XmlAttributes { XmlType = new XmlTypeAttribute("ProductCheck") });
            return Overrides;
        }
    }
}
