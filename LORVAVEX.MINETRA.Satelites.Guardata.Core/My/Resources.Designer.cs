namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.My.Resources
{
    /// <summary>
    /// The module's resources (My/Resources.resx): the T-SQL scripts of the SQL functions that the
    /// module installs, and the icons of its menu options and its background (blank placeholders).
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
    

        internal static global::System.Drawing.Bitmap Bitacora
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Bitacora", Culture); }
        }

        internal static global::System.Drawing.Bitmap Chart
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Chart", Culture); }
        }

        internal static global::System.Drawing.Bitmap Cloud
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Cloud", Culture); }
        }

        internal static global::System.Drawing.Bitmap Company_icon2
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Company_icon2", Culture); }
        }

        internal static global::System.Drawing.Bitmap Configuration_Wizard
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Configuration_Wizard", Culture); }
        }

        internal static global::System.Drawing.Bitmap Documents_Check
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Documents_Check", Culture); }
        }

        internal static global::System.Drawing.Bitmap Documents_Check_Out
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Documents_Check_Out", Culture); }
        }

        internal static global::System.Drawing.Bitmap Documents_Delete
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Documents_Delete", Culture); }
        }

        internal static global::System.Drawing.Bitmap Drive_Cloud_icon
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Drive_Cloud_icon", Culture); }
        }

        internal static global::System.Drawing.Bitmap FondoGuardata
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("FondoGuardata", Culture); }
        }

        internal static global::System.Drawing.Bitmap Group
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Group", Culture); }
        }

        internal static global::System.Drawing.Bitmap Order
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Order", Culture); }
        }

        internal static global::System.Drawing.Bitmap content_tree_icon
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("content_tree_icon", Culture); }
        }

        internal static global::System.Drawing.Bitmap print
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("print", Culture); }
        }

        internal static global::System.Drawing.Bitmap stamp_up
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("stamp_up", Culture); }
        }
    }
}
