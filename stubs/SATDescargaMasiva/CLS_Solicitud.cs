// Stand-in for SAT's mass-download web services: a download request it recorded.
using System;
using System.Collections.Generic;

namespace SATDescargaMasiva
{
    /// <summary>
    /// A recorded download request: who asked, when it is finished, how many CFDIs matched and its packages
    /// (package id to zip bytes).
    /// </summary>
    internal class CLS_Solicitud
    {
        public string IdSolicitud { get; set; }
        public string RfcSolicitante { get; set; }
        public DateTime Terminada { get; set; }
        public int NumeroCFDIs { get; set; }
        public Dictionary<string, byte[]> Paquetes { get; } = new Dictionary<string, byte[]>();
    }
}
