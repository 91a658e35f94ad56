using System.Collections.Generic;
using System.IO;
using System.Resources;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Xunit;

namespace Guardata.Core.Tests
{
    /// <summary>
    /// The module install's SQL functions (CLS_FixesBAL over CLS_FixesDAL) and its menu
    /// fixes, as far as they run without SQL Server.
    /// </summary>
    public class ModuleInstallTests
    {
        // Nothing listens on port 1: every call that reaches the server fails at once.
        private const string NoServer = "Data Source=127.0.0.1,1;Initial Catalog=Guardata;User ID=sa;Password=x;Connect Timeout=2";

        // Each function script, read as CLS_FixesBAL reads it, is one CREATE FUNCTION that SQL
        // Server 2008 accepts (the functions stand in for built-ins of later versions).
        [Theory]
        [InlineData("Function_SQL_String_Split", "String_Split")]
        [InlineData("Function_SQL_EOMonth", "EOMonth")]
        [InlineData("Function_SQL_DateFromParts", "DateFromParts")]
        [InlineData("Function_SQL_Round_SAT", "Round_SAT")]
        [InlineData("Function_SQL_Limit_Precision", "Limit_Precision")]
        public void FunctionScriptIsOneCreateFunction(string resource, string function)
        {
            string script = new ResourceManager("LORVAVEX.MINETRA.Satelites.Guardata.Core.Resources", typeof(CLS_FixesBAL).Assembly).GetString(resource);
            TSqlFragment parsed = new TSql100Parser(true).Parse(new StringReader(script), out IList<ParseError> errors);
            Assert.Empty(errors);
            TSqlStatement statement = Assert.Single(Assert.Single(((TSqlScript)parsed).Batches).Statements);
            SchemaObjectName name = Assert.IsType<CreateFunctionStatement>(statement).Name;
            Assert.Equal("dbo", name.SchemaIdentifier.Value);
            Assert.Equal(function, name.BaseIdentifier.Value);
        }

        [Fact]
        public void ScriptWithoutFunctionHeaderIsNotSent()
        {
            Assert.Equal(0, new CLS_FixesDAL { ConnectionString = NoServer }.CreateOrAlterSQLFunction("SELECT 1"));
        }

        // Without a criterion (or without data) the menu fixes neither delete nor update anything,
        // and never reach the Estuder database.
        [Fact]
        public void MenuFixesWithoutCriteriaTouchNothing()
        {
            var fixes = new CLS_FixesDAL();
            Assert.Equal(0, fixes.RemoveMenuOptionByEntityObject(new CLS_MenuInfo()));
            Assert.Equal(0, fixes.RemoveMenuOptionByEntityObject(new CLS_MenuOptionInfo()));
            Assert.Equal(0, fixes.UpdateMenuOptionByEntityObject(new CLS_MenuInfo(), new CLS_MenuInfo { ProgramCode = "Guardata" }));
            Assert.Equal(0, fixes.UpdateMenuOptionByEntityObject(new CLS_MenuOptionInfo { ProgramCode = "Guardata" }, new CLS_MenuOptionInfo()));
        }
    }
}
