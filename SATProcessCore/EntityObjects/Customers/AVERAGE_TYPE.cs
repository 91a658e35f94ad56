namespace SATProcessCore.EntityObjects.Customers
{
    /// <summary>
    /// Qué promedio de un cliente se usa (columna TipoPromedio): el calculado por el proceso o el
    /// configurado por el usuario.
    /// </summary>
    public enum AVERAGE_TYPE
    {
        CALCULATED = 1,
        CONFIGURED = 2
    }
}
