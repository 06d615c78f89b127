namespace ElvoVio.ORM.Service
{
    /// <summary>
    /// Contract of the persistence-manager code generators.
    /// </summary>
    public interface IPersistenceManagerGenerator
    {
    }
}
