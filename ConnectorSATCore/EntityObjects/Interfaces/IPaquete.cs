namespace ConnectorSATCore.EntityObjects.Interfaces
{
    /// <summary>
    /// One package of a finished request.
    /// </summary>
    public interface IPaquete
    {
        string IdPaquete { get; set; }
    }
}
