using System;
using System.IO;
using ConnectorSATCore;
using ConnectorSATCore.EntityObjects;
using ConnectorSATCore.EntityObjects.Interfaces;

namespace SATProcessCore.BusinessLayer.SATWSProcess
{
    /// <summary>
    /// The certificate SAT's web services are called with: the project's FIEL turned into a
    /// temporary PFX file, which the caller deletes when done.
    /// </summary>
    public class CLS_Certificate_BAL
    {
        /// <summary>
        /// Throws when the project has no usable FIEL (missing record, files or password).
        /// </summary>
        public ICertificate GetByConnection(string ConnectionString, int ProjectId)
        {
            CLS_FIEL_Info.PFX Pfx = new CLS_FIEL_BAL(ConnectionString, ProjectId).GetPfx();
            if (Pfx == null || Pfx.DataPfx == null)
            {
                throw new Exception("No fue posible obtener la FIEL del proyecto.");
            }
            Pfx.SaveToDisk(ProjectId.ToString());
            return new Certificate(Pfx.PfxFilePath, Pfx.Password) { NotAfter = Pfx.NotAfter };
        }

        public void DeleteTemporaryPFX(ICertificate Certificate)
        {
            if (Certificate == null || string.IsNullOrWhiteSpace(Certificate.FullName)) return;
            if (File.Exists(Certificate.FullName)) File.Delete(Certificate.FullName);
        }
    }
}
