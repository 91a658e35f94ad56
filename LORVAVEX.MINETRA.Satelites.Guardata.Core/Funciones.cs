/*
 * Appends timestamped lines to text log files, either in a per-day ProcessLog folder beside the
 * running assembly or in a given folder, stamping each line with Mexico Central time from
 * GetDateTimeNow.
 */
using System;
using System.Reflection;
using System.IO;

internal class Funciones
{
    public Funciones()
    {
    }

    public static DateTime GetDateTimeNow()
    {
        TimeZoneInfo tz;
        try
        {
            tz = TimeZoneInfo.FindSystemTimeZoneById("Central Standard Time (Mexico)");
        }
        catch (TimeZoneNotFoundException)
        {
            // Outside Windows (Mono on Linux) the zone goes by its IANA name.
            tz = TimeZoneInfo.FindSystemTimeZoneById("America/Mexico_City");
        }
        // Converting from UtcNow with an explicit source zone makes the result independent of the
        // machine's own time zone.
        return TimeZoneInfo.ConvertTime(DateTime.UtcNow, TimeZoneInfo.Utc, tz);
    }

    public static void WriteLog(string fileName, string message)
    {
        var path = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        // The folder name and the default file name use the machine's local date, while each
        // line's stamp uses Mexico time, so the two can differ near midnight.
        path = System.IO.Path.Combine(path, "ProcessLog", string.Format($"{DateTime.Now:yyyy-MM-dd}"));
        WriteLog(fileName, message, path);
    }

    public static void WriteLog(string fileName, string message, string logPath)
    {

        var path = logPath;
        //Si no existe el directorio lo creo
        if (!Directory.Exists(path))
        {
            System.IO.Directory.CreateDirectory(path);
        }

        if (string.IsNullOrWhiteSpace(fileName))
        {
            //Por defecto log_{fecha_en_que_se_escribe}
            fileName = string.Format($"log_{System.DateTime.Now:yyyyMMdd}.txt");
        }
        else
        {
            // The ".txt" extension is always added, so callers pass the bare name.
            fileName = string.Format($"{fileName}.txt");
        }

        var completePath = System.IO.Path.Combine(path, fileName);

        DateTime now = GetDateTimeNow();
        string date = string.Format($"{now:yyyy-MM-dd HH:mm:sss fff}");
        string messageFormatted = string.Format($"{date} - {message}");

        try
        {
            // Only this append is guarded: a failure is written to standard error and the caller
            // carries on.
            System.IO.File.AppendAllText(completePath, messageFormatted + Environment.NewLine);
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine($"Error al escribir el log: {ex.Message}");
        }

    }

}
