namespace ElvoVio.ORM.Base
{
    /// <summary>
    /// Non-generic persistence manager, as a transaction hands it on.
    /// </summary>
    public interface PersistenceManager
    {
    }
}
