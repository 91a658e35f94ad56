namespace SATProcessCore.BusinessLayer.SATProcess
{
    /// <summary>
    /// Log of the lightweight monthly reconciliations, against SAT's daily counts (book
    /// BitacoraCuadreLigero_AUD).
    /// </summary>
    public class CLS_BitacoraCuadreLigero_AUD_BAL : CLS_BitacoraCuadre_AUD_BAL
    {
        public new const string BookName = "BitacoraCuadreLigero_AUD";

        public CLS_BitacoraCuadreLigero_AUD_BAL(string connectionString = "") : base(connectionString, BookName)
        {
        }
    }
}
