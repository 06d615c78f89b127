namespace ElvoVio.Data
{
    /// <summary>
    /// Parameters of a query; named by the persistence contracts only.
    /// </summary>
    public class QueryParameterCollection
    {
    }
}
