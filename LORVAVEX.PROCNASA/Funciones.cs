using System;
using System.Data;

namespace LORVAVEX.PROCNASA
{
    /// <summary>
    /// Small helpers shared by the suite.
    /// </summary>
    public static class Funciones
    {
        /// <summary>
        /// True when the whole text is valid Base64, which is how the suite tells an encrypted
        /// value from a plain one.
        /// </summary>
        public static bool IsBase64String(string Value)
        {
            try
            {
                Convert.FromBase64String(Value);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The text as a SQL string literal's content: each single quote doubled (null gives
        /// empty).
        /// </summary>
        public static string sqlEscape(string Text)
        {
            return (Text ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// The text with only its letters, digits and spaces (for example "-2" gives "2").
        /// </summary>
        public static string RemoveSpecialCharacters(string Text)
        {
            System.Text.StringBuilder Clean = new System.Text.StringBuilder();
            foreach (char c in Text ?? string.Empty)
                if (char.IsLetterOrDigit(c) || c == ' ') Clean.Append(c);
            return Clean.ToString();
        }

        /// <summary>
        /// The text of the value's [Description] attribute, or its name when it has none.
        /// </summary>
        public static string GetEnumDescription(Enum Value)
        {
            System.Reflection.FieldInfo Field = Value.GetType().GetField(Value.ToString());
            var Attribute = Field == null ? null : (System.ComponentModel.DescriptionAttribute)System.Attribute.GetCustomAttribute(Field, typeof(System.ComponentModel.DescriptionAttribute));
            return Attribute == null ? Value.ToString() : Attribute.Description;
        }

        /// <summary>
        /// Text cut to MaxLength characters, Suffix included, when longer (null stays null). For
        /// example 1,200 characters with limit 1,000 and "..." give 997 characters and "...".
        /// </summary>
        public static string StringLimit(string Text, int MaxLength, string Suffix = "")
        {
            if (Text == null || Text.Length <= MaxLength) return Text;
            Suffix = Suffix ?? string.Empty;
            return Text.Substring(0, Math.Max(0, MaxLength - Suffix.Length)) + Suffix;
        }

        /// <summary>
        /// The folder with a separator at its end, ready to have a file name appended (empty stays
        /// empty).
        /// </summary>
        public static string mod_path_(string Path)
        {
            if (string.IsNullOrEmpty(Path) || Path.EndsWith("\\") || Path.EndsWith("/")) return Path ?? string.Empty;
            return Path + System.IO.Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// How SplitDate cuts a range. Days, Hours, Minutes and Seconds (also named
        /// Dividir_en_Fechas/Horas/Minutos/Segundos, GlobalSeparation for days) put the cuts on
        /// whole units; AddTime cuts the span in equal times; SameMonthSeparation does the same and
        /// also cuts at each month end; MesesCompletos_SinFechasFuturas gives one row per calendar
        /// month, from the first of the start's month to the end clipped at now.
        /// </summary>
        public enum eSplitDateMode
        {
            Days,
            Hours,
            Minutes,
            Seconds,
            AddTime,
            SameMonthSeparation,
            MesesCompletos_SinFechasFuturas,
            Dividir_en_Fechas = Days,
            Dividir_en_Horas = Hours,
            Dividir_en_Minutos = Minutes,
            Dividir_en_Segundos = Seconds,
            GlobalSeparation = Days
        }

        /// <summary>
        /// Splits StartDate..EndDate (both included, to the second) into up to Parts contiguous
        /// ranges: each range ends one second before the next begins. Returns a table with the
        /// columns StartDate and EndDate as text (yyyy-MM-dd HH:mm:ss). A range shorter than Parts
        /// units gives one row per unit.
        /// </summary>
        public static DataTable SplitDate(DateTime StartDate, DateTime EndDate, int Parts, eSplitDateMode Mode)
        {
            DataTable Ranges = new DataTable("Ranges");
            Ranges.Columns.Add("StartDate", typeof(string));
            Ranges.Columns.Add("EndDate", typeof(string));
            if (EndDate < StartDate || Parts < 1) return Ranges;

            DateTime First = StartDate;
            DateTime Last = EndDate;
            if (Mode == eSplitDateMode.MesesCompletos_SinFechasFuturas)
            {
                First = new DateTime(StartDate.Year, StartDate.Month, 1);
                if (Last > DateTime.Now) Last = DateTime.Now;
                AddByMonth(Ranges, First, Last);
                return Ranges;
            }

            DateTime[] Starts;
            if (Mode == eSplitDateMode.AddTime || Mode == eSplitDateMode.SameMonthSeparation)
            {
                long Seconds = (long)(Last - First).TotalSeconds + 1;
                int Count = (int)Math.Min(Parts, Seconds);
                Starts = new DateTime[Count];
                for (int i = 0; i < Count; i++) Starts[i] = First.AddSeconds(Seconds * i / Count);
            }
            else
            {
                TimeSpan Unit = Mode == eSplitDateMode.Days ? TimeSpan.FromDays(1) : Mode == eSplitDateMode.Hours ? TimeSpan.FromHours(1) : Mode == eSplitDateMode.Minutes ? TimeSpan.FromMinutes(1) : TimeSpan.FromSeconds(1);
                DateTime Base = new DateTime(First.Ticks - First.Ticks % Unit.Ticks);
                long Units = (Last - Base).Ticks / Unit.Ticks + 1;
                int Count = (int)Math.Min(Parts, Units);
                Starts = new DateTime[Count];
                for (int i = 0; i < Count; i++) Starts[i] = i == 0 ? First : Base.AddTicks(Units * i / Count * Unit.Ticks);
            }

            for (int i = 0; i < Starts.Length; i++)
            {
                DateTime End = i + 1 < Starts.Length ? Starts[i + 1].AddSeconds(-1) : Last;
                if (Mode == eSplitDateMode.SameMonthSeparation) AddByMonth(Ranges, Starts[i], End);
                else Ranges.Rows.Add(Starts[i].ToString("yyyy-MM-dd HH:mm:ss"), End.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            return Ranges;
        }

        /// <summary>
        /// Adds From..To to Ranges as one row per calendar month it touches.
        /// </summary>
        private static void AddByMonth(DataTable Ranges, DateTime From, DateTime To)
        {
            while (From <= To)
            {
                DateTime MonthEnd = new DateTime(From.Year, From.Month, 1).AddMonths(1).AddSeconds(-1);
                DateTime End = MonthEnd < To ? MonthEnd : To;
                Ranges.Rows.Add(From.ToString("yyyy-MM-dd HH:mm:ss"), End.ToString("yyyy-MM-dd HH:mm:ss"));
                From = MonthEnd.AddSeconds(1);
            }
        }
    }
}
