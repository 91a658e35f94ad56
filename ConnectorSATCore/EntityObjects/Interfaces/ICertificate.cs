namespace ConnectorSATCore.EntityObjects.Interfaces
{
    /// <summary>
    /// The FIEL as a PFX file: its full path and password, and the date it expires.
    /// </summary>
    public interface ICertificate
    {
        string FullName { get; }
        string Password { get; }
        System.DateTime NotAfter { get; }
    }
}
