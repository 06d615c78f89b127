namespace ElvoVio.Data
{
    /// <summary>
    /// Data access object of a persistence manager; named by the persistence contracts only.
    /// </summary>
    public class DataAccess
    {
    }
}
