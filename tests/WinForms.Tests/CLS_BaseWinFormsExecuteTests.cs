using System;
using System.Collections.Generic;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms;
using Xunit;

namespace WinForms.Tests
{
    public class CLS_BaseWinFormsExecuteTests
    {
        /// <summary>
        /// Records each option instead of running it, so the test sees whether Start reached any
        /// option. RunBase reaches the base class's own Options.
        /// </summary>
        private class Execute : CLS_BaseWinFormsExecute
        {
            public readonly List<string> Ran = new List<string>();

            protected override string SystemCode
            {
                get { return "Guardata"; }
            }

            public override void Options(string option_key)
            {
                Ran.Add(option_key);
            }

            public void RunBase(string option_key)
            {
                base.Options(option_key);
            }
        }

        /// <summary>
        /// No option runs before the command line is complete and the configuration is read (the
        /// user is signed in against it).
        /// </summary>
        [Theory]
        [InlineData("No se recibieron los parámetros necesarios", "USR", "PASS")]
        [InlineData("Lorvavex.sys", "USR", "PASS", "GJR", "1")]
        public void StartRunsNoOptionUntilTheUserCanSignIn(string Message, params string[] Args)
        {
            Execute execute = new Execute();
            // Two arguments are too few. Five pass the count and fail at Lorvavex.sys, before any
            // option runs.
            Exception error = Assert.ThrowsAny<Exception>(() => execute.Start(Args));
            Assert.Contains(Message, error.Message);
            Assert.Empty(execute.Ran);
        }

        [Fact]
        public void AnOptionTheProgramDoesNotOfferIsReported()
        {
            Exception error = Assert.ThrowsAny<Exception>(() => new Execute().RunBase("XYZ"));
            // The message names both the option key and the SystemCode.
            Assert.Equal("No existe la opción XYZ en Guardata.", error.Message);
        }
    }
}
