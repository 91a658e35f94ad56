// Stands in for Crystal Reports (CrystalDecisions.CrystalReports.Engine.ReportDocument). The report
// engine (its .rpt layouts and their renderer) is not here, so this plain stand-in keeps the report
// file, its database logon and the parameter values it is given, and an export writes those: which
// report, with which parameters, it would have printed, saying it is a stand-in. A PDF export is a
// PDF document of those lines (PdfSharpCore); the other formats are plain text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CrystalDecisions.Shared;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportDocument : IDisposable
    {
        private readonly Dictionary<string, object> Parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private string LogonServer;
        private string LogonDatabase;

        /// <summary>
        /// The report file loaded; empty until Load.
        /// </summary>
        public string FileName { get; private set; } = "";

        public ExportOptions ExportOptions { get; } = new ExportOptions();

        public bool IsLoaded
        {
            get { return FileName.Length > 0; }
        }

        public void Load(string FileName)
        {
            if (!File.Exists(FileName))
            {
                throw new FileNotFoundException(string.Format("No se encontró el reporte {0}.", FileName), FileName);
            }
            this.FileName = FileName;
        }

        public void SetParameterValue(string Name, object Value)
        {
            Parameters[Name] = Value;
        }

        public object GetParameterValue(string Name)
        {
            object value;
            return Parameters.TryGetValue(Name, out value) ? value : null;
        }

        public void SetDatabaseLogon(string User, string Password, string Server, string Database)
        {
            LogonServer = Server;
            LogonDatabase = Database;
        }

        /// <summary>
        /// Writes the report's name, its data source and its parameter values to the file.
        /// </summary>
        public void ExportToDisk(ExportFormatType FormatType, string FileName)
        {
            if (!IsLoaded)
            {
                throw new InvalidOperationException("No se ha cargado el reporte.");
            }
            StringBuilder text = new StringBuilder();
            text.AppendLine("Sustituto de Crystal Reports: el diseño del reporte no se dibuja.");
            text.AppendLine(string.Format("Reporte: {0}", Path.GetFileName(this.FileName)));
            text.AppendLine(string.Format("Formato: {0}", FormatType));
            if (!string.IsNullOrEmpty(LogonServer) || !string.IsNullOrEmpty(LogonDatabase))
            {
                text.AppendLine(string.Format("Origen: {0}/{1}", LogonServer, LogonDatabase));
            }
            foreach (KeyValuePair<string, object> parameter in Parameters)
            {
                text.AppendLine(string.Format("{0} = {1}", parameter.Key, parameter.Value));
            }
            if (FormatType == ExportFormatType.PortableDocFormat)
            {
                WritePdf(FileName, text.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
            }
            else
            {
                File.WriteAllText(FileName, text.ToString());
            }
        }

        /// <summary>
        /// Exports as ExportOptions say, to the DiskFileDestinationOptions' file.
        /// </summary>
        public void Export()
        {
            DiskFileDestinationOptions destination = ExportOptions.DestinationOptions as DiskFileDestinationOptions;
            if (ExportOptions.ExportDestinationType != ExportDestinationType.DiskFile || string.IsNullOrEmpty(destination?.DiskFileName))
            {
                throw new InvalidOperationException("Falta el archivo al que se exporta el reporte.");
            }
            ExportToDisk(ExportOptions.ExportFormatType, destination.DiskFileName);
        }

        private static void WritePdf(string FileName, string[] Lines)
        {
            using (PdfDocument document = new PdfDocument())
            {
                PdfPage page = document.AddPage();
                using (XGraphics graphics = XGraphics.FromPdfPage(page))
                {
                    XFont font = new XFont("DejaVu Sans", 10);
                    double y = 48;
                    foreach (string line in Lines)
                    {
                        graphics.DrawString(line, font, XBrushes.Black, new XPoint(48, y));
                        y += 16;
                    }
                }
                document.Save(FileName);
            }
        }

        public void Close()
        {
            FileName = "";
            Parameters.Clear();
        }

        public void Dispose()
        {
            Close();
        }
    }
}
