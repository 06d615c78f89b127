namespace ElvoVio.Data
{
    /// <summary>
    /// The kinds of database a DatabaseProperty can name.
    /// </summary>
    public enum DatabaseType
    {
        SqlServer,
        Oracle,
        MySql,
        Access
    }
}
