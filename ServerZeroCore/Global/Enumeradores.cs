namespace ServerZeroCore.Global
{
    public static class Enumeradores
    {
        /// <summary>
        /// How often a scheduled task runs: 1-Unica, 2-Diaria, 3-Semanal, 4-Mensual; EnMinutos runs
        /// every MonitorTime minutes.
        /// </summary>
        public enum ePeriodicidad
        {
            Once = 1,
            Diaria = 2,
            Diario = Diaria,
            Semanal = 3,
            Mensual = 4,
            EnMinutos = 5
        }

        /// <summary>
        /// Which days of the month a monthly task runs on; both rules take them from DaysOfMonth.
        /// </summary>
        public enum eReglasMensuales
        {
            DiasMes = 0,
            DiaEspecificoDeCiertosMeses = 1
        }
    }
}
