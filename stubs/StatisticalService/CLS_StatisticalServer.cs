// Stands for the maker's statistics service: keeps the product checks and the statistics it is
// sent in its data folder (ProductChecks.xml, Statistics.txt) and answers from them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using SATProcessCore.StatisticalService;

namespace StatisticalService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class CLS_StatisticalServer : IStatisticalServer
    {
        private readonly object m_Lock = new object();
        private readonly string m_ChecksFile;
        private readonly string m_StatisticsFile;

        public CLS_StatisticalServer(string DataFolder)
        {
            Directory.CreateDirectory(DataFolder);
            m_ChecksFile = Path.Combine(DataFolder, "ProductChecks.xml");
            m_StatisticsFile = Path.Combine(DataFolder, "Statistics.txt");
        }

        /// <summary>
        /// Keeps the check and answers the number given to it.
        /// </summary>
        public int SubmitCheck(CLS_ProductCheck_Info check)
        {
            lock (m_Lock)
            {
                List<CLS_ProductCheck_Info> checks = LoadChecks();
                check.Id = checks.Count == 0 ? 1 : checks.Max(x => x.Id) + 1;
                checks.Add(check);
                using (FileStream stream = File.Create(m_ChecksFile))
                {
                    new DataContractSerializer(typeof(List<CLS_ProductCheck_Info>)).WriteObject(stream, checks);
                }
                return check.Id;
            }
        }

        /// <summary>
        /// The latest verification of the product with that hash; DateTime.MinValue when there is
        /// none.
        /// </summary>
        public DateTime GetLastProductVerification(string product_name, string hash)
        {
            lock (m_Lock)
            {
                return LoadChecks().Where(x => x.Producto == product_name && x.Hash == hash).Select(x => x.FechaVerificacion).DefaultIfEmpty(DateTime.MinValue).Max();
            }
        }

        /// <summary>
        /// Keeps each statistics text as one line; answers its line number.
        /// </summary>
        public int[] SaveStatistics(string datos)
        {
            lock (m_Lock)
            {
                int lines = File.Exists(m_StatisticsFile) ? File.ReadAllLines(m_StatisticsFile).Length : 0;
                File.AppendAllLines(m_StatisticsFile, new[] { (datos ?? "").Replace("\r", "").Replace("\n", " ") });
                return new[] { lines + 1 };
            }
        }

        private List<CLS_ProductCheck_Info> LoadChecks()
        {
            if (!File.Exists(m_ChecksFile))
            {
                return new List<CLS_ProductCheck_Info>();
            }
            using (FileStream stream = File.OpenRead(m_ChecksFile))
            {
                return (List<CLS_ProductCheck_Info>)new DataContractSerializer(typeof(List<CLS_ProductCheck_Info>)).ReadObject(stream);
            }
        }
    }
}
