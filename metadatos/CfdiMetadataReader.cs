using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace metadatos
{
    /// <summary>
    /// Lee los archivos de metadatos de la descarga masiva del SAT: una línea de títulos y un
    /// registro por línea con los campos separados por '~' (Uuid, RfcEmisor, NombreEmisor,
    /// RfcReceptor, NombreReceptor, RfcPac, FechaEmision, FechaCertificacionSat, Monto,
    /// EfectoComprobante, Estatus, FechaCancelacion).
    /// </summary>
    public class CfdiMetadataReader
    {
        private const int TotalCampos = 12;
        private static readonly Regex RFC = new Regex(@"^[A-ZÑ&]{3,4}[0-9]{6}[A-Z0-9]{3}$");

        /// <summary>
        /// Un registro de metadatos. Las fechas que el archivo deja vacías quedan en
        /// DateTime.MinValue y el monto vacío en 0.
        /// </summary>
        public class MetadataInfo
        {
            public string Uuid { get; set; }
            public string RfcEmisor { get; set; }
            public string NombreEmisor { get; set; }
            public string RfcReceptor { get; set; }
            public string NombreReceptor { get; set; }
            public string RfcPac { get; set; }
            public DateTime FechaEmision { get; set; }
            public DateTime FechaCertificacionSat { get; set; }
            public decimal Monto { get; set; }
            public string EfectoComprobante { get; set; }
            public string Estatus { get; set; }
            public DateTime FechaCancelacion { get; set; }
        }

        /// <summary>
        /// Los registros del archivo. Los registros terminan en CRLF; un salto de línea suelto dentro
        /// de un nombre se toma como espacio, y un nombre que trae '~' se recorre hasta el RFC que le
        /// sigue. Las líneas que no llegan a los campos del registro se omiten.
        /// </summary>
        public List<MetadataInfo> ReadMetadata(FileInfo file)
        {
            string text = File.ReadAllText(file.FullName, Encoding.UTF8);
            string[] lines = text.Contains("\r\n") ? text.Replace("\r\n", "\r").Replace('\n', ' ').Split('\r') : text.Split('\n');
            var list = new List<MetadataInfo>();
            for (int i = 1; i < lines.Length; i++)
            {
                MetadataInfo info = ReadLine(lines[i]);
                if (info != null)
                {
                    list.Add(info);
                }
            }
            return list;
        }

        private static MetadataInfo ReadLine(string line)
        {
            string[] fields = line.Split('~');
            if (fields.Length < TotalCampos)
            {
                return null;
            }

            // Los seis últimos campos son fijos; el resto son los dos RFC con su nombre detrás.
            int receptor = NextRfc(fields, 3, fields.Length - 9);
            int pac = NextRfc(fields, receptor + 2, fields.Length - 7);
            if (receptor < 0 || pac < 0 || pac != fields.Length - 7)
            {
                return null;
            }

            int fijos = fields.Length - 6;
            return new MetadataInfo
            {
                Uuid = fields[0].Trim(),
                RfcEmisor = fields[1].Trim(),
                NombreEmisor = string.Join("~", fields, 2, receptor - 2).Trim(),
                RfcReceptor = fields[receptor].Trim(),
                NombreReceptor = string.Join("~", fields, receptor + 1, pac - receptor - 1).Trim(),
                RfcPac = fields[pac].Trim(),
                FechaEmision = ToDate(fields[fijos]),
                FechaCertificacionSat = ToDate(fields[fijos + 1]),
                Monto = string.IsNullOrWhiteSpace(fields[fijos + 2]) ? 0m : decimal.Parse(fields[fijos + 2].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture),
                EfectoComprobante = fields[fijos + 3].Trim(),
                Estatus = fields[fijos + 4].Trim(),
                FechaCancelacion = ToDate(fields[fijos + 5])
            };
        }

        /// <summary>
        /// El primer campo desde start (hasta last) que es un RFC; -1 si ninguno lo es.
        /// </summary>
        private static int NextRfc(string[] fields, int start, int last)
        {
            for (int i = start; i <= last && i < fields.Length; i++)
            {
                if (RFC.IsMatch(fields[i].Trim().ToUpperInvariant()))
                {
                    return i;
                }
            }
            return -1;
        }

        private static DateTime ToDate(string value)
        {
            return string.IsNullOrWhiteSpace(value) ? DateTime.MinValue : DateTime.Parse(value.Trim(), CultureInfo.InvariantCulture);
        }
    }
}
