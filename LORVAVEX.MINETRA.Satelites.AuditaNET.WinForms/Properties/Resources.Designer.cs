namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Properties
{
    /// <summary>
    /// AuditaNET.exe's resources (Properties/Resources.resx): the system's name, the list of its
    /// options with their parameters (ParametrosAuditaNET, the XML the ANCC screen shows), the grid
    /// layouts of the imported CFDI screens (Recibo, FacturaIngreso, FacturaEgreso), the bank
    /// statement templates of the bank import (Plantilla*) and the images of the screens.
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
                    resourceMan = new global::System.Resources.ResourceManager("LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string FacturaEgreso
        {
            get { return ResourceManager.GetString("FacturaEgreso", Culture); }
        }

        internal static string FacturaIngreso
        {
            get { return ResourceManager.GetString("FacturaIngreso", Culture); }
        }

        internal static string ParametrosAuditaNET
        {
            get { return ResourceManager.GetString("ParametrosAuditaNET", Culture); }
        }

        internal static string ProgramName
        {
            get { return ResourceManager.GetString("ProgramName", Culture); }
        }

        internal static string Recibo
        {
            get { return ResourceManager.GetString("Recibo", Culture); }
        }

        internal static byte[] PlantillaBanamex
        {
            get { return (byte[])ResourceManager.GetObject("PlantillaBanamex", Culture); }
        }

        internal static byte[] PlantillaBBVA
        {
            get { return (byte[])ResourceManager.GetObject("PlantillaBBVA", Culture); }
        }

        internal static byte[] PlantillaHSBC
        {
            get { return (byte[])ResourceManager.GetObject("PlantillaHSBC", Culture); }
        }

        internal static byte[] PlantillaMultibanco
        {
            get { return (byte[])ResourceManager.GetObject("PlantillaMultibanco", Culture); }
        }

        internal static global::System.Drawing.Bitmap _2
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("_2", Culture); }
        }

        internal static global::System.Drawing.Bitmap _24
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("_24", Culture); }
        }

        internal static global::System.Drawing.Bitmap _28
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("_28", Culture); }
        }

        internal static global::System.Drawing.Bitmap _30
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("_30", Culture); }
        }

        internal static global::System.Drawing.Bitmap _31
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("_31", Culture); }
        }

        internal static global::System.Drawing.Bitmap _32
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("_32", Culture); }
        }

        internal static global::System.Drawing.Bitmap _5
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("_5", Culture); }
        }

        internal static global::System.Drawing.Bitmap _6
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("_6", Culture); }
        }

        internal static global::System.Drawing.Bitmap if_application_get_35652
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("if_application_get_35652", Culture); }
        }

        internal static global::System.Drawing.Bitmap pdf_32x32
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("pdf_32x32", Culture); }
        }

        internal static global::System.Drawing.Bitmap Ribbon_Save_32x32
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Ribbon_Save_32x32", Culture); }
        }

        internal static global::System.Drawing.Bitmap Save_icon
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Save_icon", Culture); }
        }

        internal static global::System.Drawing.Bitmap Search
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Search", Culture); }
        }

        internal static global::System.Drawing.Bitmap StartProcess
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("StartProcess", Culture); }
        }

        internal static global::System.Drawing.Bitmap Symbol_Check
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Symbol_Check", Culture); }
        }

        internal static global::System.Drawing.Bitmap Symbol_Delete_12x12
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Symbol_Delete_12x12", Culture); }
        }

        internal static global::System.Drawing.Bitmap update
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("update", Culture); }
        }

        internal static global::System.Drawing.Bitmap warning1
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("warning1", Culture); }
        }
    }
}
