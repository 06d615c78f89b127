namespace ElvoVio.ORM.Service
{
    /// <summary>
    /// Where persistence managers come from: generated at run time, or from a stored assembly.
    /// </summary>
    public enum PersistenceManagerType
    {
        Dynamic,
        StoragedAssembley
    }
}
