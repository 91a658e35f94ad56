namespace SATProcessCore.EntityObjects.Enums
{
    /// <summary>
    /// Kind of installation the service settings describe.
    /// </summary>
    public enum eServiceType
    {
        Productive
    }
}
