using System;
using System.IO;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.Classes;
using Tests.Common;
using Xunit;

namespace Guardata.Core.Tests
{
    /// <summary>
    /// Guardata's headless entry (CLS_Execute.ExecuteOption, as ServerZero calls it with
    /// "USER PASS CODE params" and the folder of Lorvavex.sys) against SQL Server's replacement: a
    /// wrong password is refused (HeadlessJobsTests signs in and runs the options).
    /// </summary>
    [Collection(CLS_SqlServerCollection.Name)]
    public class HeadlessSignInTests
    {
        private readonly CLS_SqlServerFixture Sql;

        public HeadlessSignInTests(CLS_SqlServerFixture Sql)
        {
            this.Sql = Sql;
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            Sql.AddUser("HDW", "servidor2", "Clave.9", "Otro usuario de ServerZero");
            using (Sql.UseConfig())
            {
                var response = new CLS_Execute().ExecuteOption(Guid.NewGuid().ToString(), "servidor2 Clave.8 ZSU 1 " + Path.GetTempPath(), Sql.Folder);

                Assert.False(response.OK);
                Assert.Equal("VerifyParameters: Login: El usuario especificado no existe, favor de verificar los datos.", response.Description);
            }
        }
    }
}
