using System;

namespace ElvoVio.Data
{
    /// <summary>
    /// One database entry of the configuration section: its kind and connection string.
    /// </summary>
    public class DatabaseProperty
    {
        private DatabaseType databaseType;

        private String connectionString;

        public DatabaseType DatabaseType
        {
            get { return databaseType; }
            set { databaseType = value; }
        }

        public String ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; }
        }
    }
}
