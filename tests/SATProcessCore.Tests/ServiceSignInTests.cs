using System;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.Classes;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.BusinessLayer.Permissions;
using SATProcessCore.BusinessLayer.Service;
using SATProcessCore.DataLayer.Permissions;
using SATProcessCore.EntityObjects.Permissions;
using SATProcessCore.Global;
using SATProcessCore.Properties;
using Tests.Common;
using Xunit;

namespace SATProcessCore.Tests
{
    /// <summary>
    /// The service's start (CLS_Initializer_BAL.Verify: its settings, then the sign-in of the user
    /// of Permisos.cfg) against SQL Server's replacement. Permisos.cfg is written as the service
    /// writes it (CLS_ProjectPermissionFile_DAL.Save: the user's login and password, encrypted).
    /// </summary>
    [Collection(CLS_SqlServerCollection.Name)]
    public class ServiceSignInTests
    {
        private readonly CLS_SqlServerFixture Sql;

        public ServiceSignInTests(CLS_SqlServerFixture Sql)
        {
            this.Sql = Sql;
        }

        [Fact]
        public void ServiceSignsInAsTheUserOfItsPermissions()
        {
            Sql.AddUser("SVC", "servicio", "Clave.5", "Usuario del servicio");
            Assert.True(Start("SVC", null));
            Assert.Equal("servicio", CLS_ServiceSettings.ServiceUser);
            Assert.Contains("Initial Catalog=" + CLS_SqlServerFixture.DbSystem, CLS_ServiceSettings.CentralConnectionString);
        }

        /// <summary>
        /// A password changed after Permisos.cfg was written: the sign-in is refused, and the log
        /// says why.
        /// </summary>
        [Fact]
        public void ChangedPasswordIsRefused()
        {
            Sql.AddUser("SVW", "servicio2", "Clave.6", "Otro usuario del servicio");
            Assert.False(Start("SVW", "Clave.7"));
            DateTime today = SATProcessCore.Global.Funciones.GetDateTimeNow();
            string log = Path.Combine(SATProcessCore.Global.Funciones.ExecPath, "ServiceLog", today.ToString("yyyy-MM-dd"), today.ToString("yyyyMMdd") + ".txt");
            Assert.Contains("Login: Error al tratar de cargar la configuración del proyecto. Corrija y renicie el servicio: Login: El usuario especificado no existe, favor de verificar los datos.", File.ReadAllText(log));
        }

        /// <summary>
        /// A project of Permisos.cfg whose book can't be opened (its database isn't on the server) is
        /// left out of the service's projects at once; the one that opens stays.
        /// </summary>
        [Fact]
        public void ProjectWithoutConnectionIsLeftOut()
        {
            Sql.AddUser("SVP", "servicio3", "Clave.8", "Usuario de dos proyectos");
            string unreachable = Sql.ConnectionString("SinLibros");
            ProjectPermission read = WithPermissions(new ProjectPermission { UserInitials = "SVP", Projects = {
                new Project { Id = 1, Name = "Pruebas", EbookConnectionString = Sql.ConnectionString(CLS_SqlServerFixture.DbSystem),
                    PasswordConnectionString = Sql.ConnectionString(CLS_SqlServerFixture.DbPass), EstuderConnectionString = Sql.ConnectionString(CLS_SqlServerFixture.DbEstuder) },
                new Project { Id = 2, Name = "Sin libros", EbookConnectionString = unreachable, PasswordConnectionString = unreachable, EstuderConnectionString = unreachable } } }, () =>
            {
                Task<ProjectPermission> reading = Task.Run(() => CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance(CLS_ProjectPermissionFactory_BAL.eSourceData.File).GetByUserInitials("SVP", ""));
                Assert.True(reading.Wait(TimeSpan.FromMinutes(1)));
                return reading.Result;
            });
            Assert.Equal(new[] { 1 }, read.Projects.Select(x => x.Id));
        }

        /// <summary>
        /// Gives the user of those initials NewPassword when one is given, and starts the service's
        /// initializer with Permisos.cfg written for that user.
        /// </summary>
        private bool Start(string Initials, string NewPassword)
        {
            return WithPermissions(new ProjectPermission { UserInitials = Initials }, () =>
            {
                if (NewPassword != null)
                {
                    SqlHelper.ExecuteDatatableWithParameters("UPDATE " + CLS_USUARIO.TableName + " SET PASSPW = @Password WHERE INICPW = @Initials",
                        GLOBAL.CONFIG.PassConnectionString, new SqlParameter("@Password", NewPassword), new SqlParameter("@Initials", Initials));
                }
                CLS_Initializer_BAL initializer = new CLS_Initializer_BAL(Resources.ConfigMonitorSatFileName);
                initializer.OnSATProcessPortChange += (sender, e) => { };
                return initializer.Verify();
            });
        }

        /// <summary>
        /// Writes Permisos.cfg as the service writes it (CLS_ProjectPermissionFile_DAL.Save) and runs
        /// Job on the replacement's configuration; Permisos.cfg is put back afterwards.
        /// </summary>
        private T WithPermissions<T>(ProjectPermission Permission, Func<T> Job)
        {
            SetEncryptionKey();
            string permissions = Path.Combine(CLS_ProjectPermissionFile_DAL.Directory, "Permisos.cfg");
            byte[] shipped = File.ReadAllBytes(permissions);
            try
            {
                using (Sql.UseConfig())
                {
                    Assert.True(new CLS_ProjectPermissionFile_DAL().Save(Permission));
                    return Job();
                }
            }
            finally
            {
                File.WriteAllBytes(permissions, shipped);
            }
        }

        /// <summary>
        /// The service's configuration ships no EncryptionKey (the key of Permisos.cfg's secrets):
        /// one is added to the tests' configuration file, which CLS_Encryption also reads once
        /// System.Web's configuration takes over ConfigurationManager on Mono.
        /// </summary>
        internal static void SetEncryptionKey()
        {
            Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            if (configuration.AppSettings.Settings[CLS_Encryption.KeySettingName] != null) return;
            configuration.AppSettings.Settings.Add(CLS_Encryption.KeySettingName, "clave de las pruebas");
            configuration.Save();
            ConfigurationManager.RefreshSection("appSettings");
        }
    }
}
