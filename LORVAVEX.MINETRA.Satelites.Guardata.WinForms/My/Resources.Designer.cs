namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.My.Resources
{
    /// <summary>
    /// Guardata.exe's resources (My/Resources.resx): the system's name and the list of its options
    /// with their parameters (ParametrosGuardata, the XML the GAZ screen shows).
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
                    resourceMan = new global::System.Resources.ResourceManager("LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string ParametrosGuardata
        {
            get { return ResourceManager.GetString("ParametrosGuardata", Culture); }
        }

        internal static string SystemName
        {
            get { return ResourceManager.GetString("SystemName", Culture); }
        }
    }
}
