namespace ConnectorSATCore.EntityObjects.Enumeradores
{
    /// <summary>
    /// Complement filter of a request; any value but Todos is sent by name.
    /// </summary>
    public enum Complemento
    {
        Todos,
        NoAplica
    }
}
