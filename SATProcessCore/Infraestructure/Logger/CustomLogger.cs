using System;
using SATProcessCore.Global;

namespace SATProcessCore.Infraestructure.Logger
{
    /// <summary>
    /// Bitácora del volumen de facturación: una sola instancia que escribe cada mensaje, con su
    /// nivel, en el log del servicio (archivo "InvoiceVolume").
    /// </summary>
    public sealed class CustomLogger
    {
        private const string LogName = "InvoiceVolume";

        public static CustomLogger Instance { get; } = new CustomLogger();

        private CustomLogger()
        {
        }

        public void Debug(string message) => Write("DEBUG", message);

        public void Info(string message) => Write("INFO", message);

        public void Warn(string message) => Write("WARN", message);

        public void Error(string message) => Write("ERROR", message);

        private void Write(string level, string message)
        {
            Funciones.Log($"[{level}] {message}", LogName);
        }
    }
}
