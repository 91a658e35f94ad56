using ConnectorSATCore.BusinessLayer;
using ConnectorSATCore.EntityObjects;
using ConnectorSATCore.EntityObjects.Enumeradores;
using ConnectorSATCore.EntityObjects.Interfaces;

using System;
using System.IO;
using System.IO.Compression;
using System.Threading;

namespace ConnectorSATCore.Example
{
    /// <summary>
    /// ConnectorSATCore.Example.exe FIEL.cer FIEL.key PASSWORD RFC FECHA_INICIAL FECHA_FINAL CARPETA:
    /// joins the FIEL into a PFX, authenticates, asks for the CFDIs the RFC issued in the period,
    /// verifies the request until it is finished and downloads its package into CARPETA. The
    /// services' addresses come from ConnectorSATCore.Example.exe.config.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Seven arguments are needed. The exit codes show where the run stopped: 2 FIEL, 3
            // request, 4 no packages, 5 download.
            if (args.Length < 7)
            {
                Console.Error.WriteLine("Uso: ConnectorSATCore.Example.exe FIEL.cer FIEL.key PASSWORD RFC FECHA_INICIAL FECHA_FINAL CARPETA");
                return 1;
            }
            string folder = Path.GetFullPath(args[6]);
            Directory.CreateDirectory(folder);
            // The PFX is saved in the output folder under the RFC, and it replaces any earlier
            // file there.
            string pfxPath = Path.Combine(folder, args[3] + ".pfx");
            // The certificate gets the PFX path before that file is written, and the write below
            // comes ahead of GetToken.
            var certificate = new Certificate(pfxPath, args[2]);
            var peticiones = new CLS_SATWS_Peticiones(certificate);

            byte[] pfx = peticiones.CerKey2Pfx(File.ReadAllBytes(args[0]), File.ReadAllBytes(args[1]), args[2]);
            if (pfx == null) { Console.Error.WriteLine("CerKey2Pfx: la FIEL o su contraseña no son válidas."); return 2; }
            File.WriteAllBytes(pfxPath, pfx);
            Console.WriteLine("CerKey2Pfx: {0} ({1} bytes)", pfxPath, pfx.Length);

            Console.WriteLine("GetToken: {0}", peticiones.GetToken(certificate));

            var solicitud = new CLS_Solicitud
            {
                RFCSolicitante = args[3],
                RFCEmisor = args[3],
                FechaInicial = DateTime.Parse(args[4]),
                FechaFinal = DateTime.Parse(args[5])
            };
            string error = peticiones.SendRequestWSSAT(solicitud);
            Console.WriteLine("SendRequestWSSAT: IdSolicitud {0}, CodEstatus {1}, Mensaje {2} {3}", solicitud.IdSolicitud, solicitud.CodEstatus, solicitud.Mensaje, error);
            // Any non-empty text from SendRequestWSSAT counts as failure.
            if (error != string.Empty) { return 3; }

            peticiones.OnRequestError += (sender, message) => Console.Error.WriteLine("VerifyRequestWSSATNew: " + message);
            IVerificacion verificacion = null;
            // There are at most 30 checks, 2 seconds apart, so about 58 seconds of waiting. The
            // loop stops early once Status reads Finished.
            for (int intento = 0; intento < 30 && solicitud.Status != (int)Estado_Solicitud.Finished; intento++)
            {
                if (intento > 0) { Thread.Sleep(2000); }
                verificacion = peticiones.VerifyRequestWSSATNew(solicitud);
                if (verificacion != null)
                {
                    Console.WriteLine("VerifyRequestWSSATNew: EstadoSolicitud {0}, CodigoEstadoSolicitud {1}, NumeroCFDIs {2}, IdsPaquete {3}",
                        verificacion.EstadoSolicitud, verificacion.CodigoEstadoSolicitud, verificacion.NumeroCFDIs, verificacion.IdsPaquete);
                }
            }
            // Only the last answer is judged, so an unfinished request still goes on if that
            // answer lists packages.
            if (verificacion == null || verificacion.Paquetes.Count == 0) { return 4; }

            foreach (IPaquete paquete in verificacion.Paquetes)
            {
                // This is reset for each package and holds the reason when the download gives
                // null.
                string mensajes = string.Empty;
                IDescarga descarga = peticiones.DownloadFromSWSATOneByOne(solicitud, folder, ref mensajes, paquete);
                if (descarga == null) { Console.Error.WriteLine("DownloadFromSWSATOneByOne: " + mensajes); return 5; }
                Console.WriteLine("DownloadFromSWSATOneByOne: {0} CodEstatus {1}, {2}", descarga.IdPaquete, descarga.CodEstatus, descarga.RutaZip);
                using (ZipArchive zip = ZipFile.OpenRead(descarga.RutaZip))
                {
                    foreach (ZipArchiveEntry entry in zip.Entries)
                    {
                        Console.WriteLine("  " + entry.FullName);
                    }
                }
            }
            return 0;
        }
    }
}
