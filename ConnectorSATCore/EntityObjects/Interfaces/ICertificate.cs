namespace ConnectorSATCore.EntityObjects.Interfaces
{
    /// <summary>
    /// The FIEL as a PFX file: its full path and password.
    /// </summary>
    public interface ICertificate
    {
        string FullName { get; }
        string Password { get; }
    }
}
