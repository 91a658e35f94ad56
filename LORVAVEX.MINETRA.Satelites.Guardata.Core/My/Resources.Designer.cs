namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.My.Resources
{
    /// <summary>
    /// The module's resources (My/Resources.resx): the T-SQL scripts of the SQL functions that the
    /// module installs.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal static class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("LORVAVEX.MINETRA.Satelites.Guardata.Core.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string Function_SQL_String_Split
        {
            get { return ResourceManager.GetString("Function_SQL_String_Split", Culture); }
        }

        internal static string Function_SQL_EOMonth
        {
            get { return ResourceManager.GetString("Function_SQL_EOMonth", Culture); }
        }

        internal static string Function_SQL_DateFromParts
        {
            get { return ResourceManager.GetString("Function_SQL_DateFromParts", Culture); }
        }

        internal static string Function_SQL_Round_SAT
        {
            get { return ResourceManager.GetString("Function_SQL_Round_SAT", Culture); }
        }

        internal static string Function_SQL_Limit_Precision
        {
            get { return ResourceManager.GetString("Function_SQL_Limit_Precision", Culture); }
        }
    }
}
