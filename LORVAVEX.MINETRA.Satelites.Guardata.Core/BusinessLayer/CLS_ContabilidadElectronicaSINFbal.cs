using System;
using LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer;
using LORVAVEX.PROCNASA.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// SINF's electronic accounting and Guardata: the databases of Guardata's project that serves
    /// a SINF group (its project of Projects.sys).
    /// </summary>
    public class CLS_ContabilidadElectronicaSINFbal
    {
        /// <summary>
        /// The connection string of the group's project: EBOOK its books, PASS its users, any
        /// other kind its Estuder database.
        /// </summary>
        public string GetStringConexionGuardata(int IdGrupo, string TipoConexion)
        {
            CLS_Project project = new CLS_Project();
            CLS_ProjectInfo projectInfo = project.GetProjectFromSys(IdGrupo);
            if (projectInfo == null)
                throw new Exception(string.Format("No fue posible encontrar al proyecto [{0}] del grupo en el {1}", IdGrupo, CLS_Project.ProjectsFileName));
            CLS_Config99 config = project.GetConnectionStringsObject(projectInfo);
            switch ((TipoConexion ?? "").Trim().ToUpper())
            {
                case "EBOOK":
                    return config.SystemConnectionString;
                case "PASS":
                    return config.PassConnectionString;
                default:
                    return config.EstuderConnectionString;
            }
        }
    }
}
