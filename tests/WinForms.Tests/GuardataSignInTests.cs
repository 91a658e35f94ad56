using System;
using System.Collections.Generic;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Classes;
using LORVAVEX.PROCNASA;
using Tests.Common;
using Xunit;

namespace WinForms.Tests
{
    /// <summary>
    /// Guardata.exe's start (CLS_Execute.Start, "USER PASS CODE") against SQL Server's replacement:
    /// a user of the password database gets to the screen of the code; a wrong password is refused
    /// and nothing opens.
    /// </summary>
    [Collection(CLS_SqlServerCollection.Name)]
    public class GuardataSignInTests
    {
        private readonly CLS_SqlServerFixture Sql;

        public GuardataSignInTests(CLS_SqlServerFixture Sql)
        {
            this.Sql = Sql;
        }

        [Fact]
        public void UserSignsInAndReachesTheScreen()
        {
            Sql.AddUser("GDT", "guardata", "Clave.1", "Usuario de Guardata");
            using (Sql.UseConfig())
            {
                List<string> closed = GuardataScreensTests.WhileClosingForms(() => new CLS_Execute().Start(new[] { "guardata", "Clave.1", "GJR" }));

                Assert.Equal("Usuario de Guardata", GLOBAL.gUsuario.Nombre);
                Assert.Contains(closed, text => text.StartsWith("Actualización de estatus de CFDIs"));
            }
        }

        /// <summary>
        /// A program of the suite that starts Guardata.exe hands it the password through its
        /// environment, with "" in its place on the command line.
        /// </summary>
        [Fact]
        public void PasswordFromTheEnvironmentSignsIn()
        {
            Sql.AddUser("GDE", "guardata3", "Clave.3", "Usuario de Guardata por otro programa");
            using (Sql.UseConfig())
            {
                Environment.SetEnvironmentVariable(CLS_Execute.PasswordVariable, "Clave.3");
                try
                {
                    List<string> closed = GuardataScreensTests.WhileClosingForms(() => new CLS_Execute().Start(new[] { "guardata3", "", "GJR" }));
                    Assert.Equal("Usuario de Guardata por otro programa", GLOBAL.gUsuario.Nombre);
                    Assert.Contains(closed, text => text.StartsWith("Actualización de estatus de CFDIs"));
                }
                finally
                {
                    Environment.SetEnvironmentVariable(CLS_Execute.PasswordVariable, null);
                }
            }
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            Sql.AddUser("GDW", "guardata2", "Clave.2", "Otro usuario de Guardata");
            using (Sql.UseConfig())
            {
                Exception error = null;
                List<string> closed = GuardataScreensTests.WhileClosingForms(() => error = Record.Exception(() => new CLS_Execute().Start(new[] { "guardata2", "Clave.1", "GJR" })));

                Assert.Equal("El usuario especificado no existe, favor de verificar los datos.", error.Message);
                Assert.Empty(closed);
            }
        }
    }
}
