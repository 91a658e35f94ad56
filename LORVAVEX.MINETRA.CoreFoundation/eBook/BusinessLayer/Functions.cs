using System;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    /// <summary>
    /// Text helpers of the documents the suite writes.
    /// </summary>
    public static class Functions
    {
        /// <summary>
        /// Indexed by value 0 to 29, since Spanish writes 16 to 29 as single words. UN and VEINTIUN
        /// are the forms used before a noun, as in "UN MILLON" or "VEINTIUN MIL".
        /// </summary>
        private static readonly string[] Unidades = { "", "UN", "DOS", "TRES", "CUATRO", "CINCO", "SEIS", "SIETE", "OCHO", "NUEVE", "DIEZ",
            "ONCE", "DOCE", "TRECE", "CATORCE", "QUINCE", "DIECISEIS", "DIECISIETE", "DIECIOCHO", "DIECINUEVE", "VEINTE",
            "VEINTIUN", "VEINTIDOS", "VEINTITRES", "VEINTICUATRO", "VEINTICINCO", "VEINTISEIS", "VEINTISIETE", "VEINTIOCHO", "VEINTINUEVE" };
        /// <summary>
        /// Indexes 0 to 2 are never read, because values under 30 come from Unidades.
        /// </summary>
        private static readonly string[] Decenas = { "", "", "", "TREINTA", "CUARENTA", "CINCUENTA", "SESENTA", "SETENTA", "OCHENTA", "NOVENTA" };
        /// <summary>
        /// Exactly 100 is handled apart as CIEN; CIENTO is used for 101 to 199.
        /// </summary>
        private static readonly string[] Centenas = { "", "CIENTO", "DOSCIENTOS", "TRESCIENTOS", "CUATROCIENTOS", "QUINIENTOS", "SEISCIENTOS",
            "SETECIENTOS", "OCHOCIENTOS", "NOVECIENTOS" };

        /// <summary>
        /// The amount in words as written on Mexican documents, e.g. 1234.5 gives
        /// "MIL DOSCIENTOS TREINTA Y CUATRO PESOS 50/100 M.N.".
        /// </summary>
        public static string NumeroALetra(double Numero)
        {
            // The sign is dropped and the amount rounded to cents, with decimal rounding to even,
            // so 0.125 gives 0.12. 1234.5 gives enteros 1234 and centavos 50.
            decimal importe = Math.Round((decimal)Math.Abs(Numero), 2);
            long enteros = (long)Math.Truncate(importe);
            int centavos = (int)((importe - enteros) * 100);
            string letra = enteros == 0 ? "CERO" : Convertir(enteros);
            // PESO is used only for exactly 1, and 0 gives "CERO PESOS 00/100 M.N.".
            return string.Format("{0} {1} {2:00}/100 M.N.", letra, enteros == 1 ? "PESO" : "PESOS", centavos);
        }

        private static string Convertir(long Numero)
        {
            // Millions recurse on their count: 2000000 gives "DOS MILLONES", and 1500000 gives "UN
            // MILLON QUINIENTOS MIL".
            if (Numero >= 1000000)
            {
                long millones = Numero / 1000000;
                string texto = millones == 1 ? "UN MILLON" : Convertir(millones) + " MILLONES";
                return Numero % 1000000 == 0 ? texto : texto + " " + Convertir(Numero % 1000000);
            }
            if (Numero >= 1000)
            {
                long miles = Numero / 1000;
                // A single thousand is "MIL", not "UN MIL", while 21000 gives "VEINTIUN MIL".
                string texto = miles == 1 ? "MIL" : Convertir(miles) + " MIL";
                return Numero % 1000 == 0 ? texto : texto + " " + Convertir(Numero % 1000);
            }
            if (Numero >= 100)
            {
                if (Numero == 100)
                    return "CIEN";
                return Numero % 100 == 0 ? Centenas[Numero / 100] : Centenas[Numero / 100] + " " + Convertir(Numero % 100);
            }
            if (Numero >= 30)
                return Numero % 10 == 0 ? Decenas[Numero / 10] : Decenas[Numero / 10] + " Y " + Unidades[Numero % 10];
            return Unidades[Numero];
        }
    }
}
