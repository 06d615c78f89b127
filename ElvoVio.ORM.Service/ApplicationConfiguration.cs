/*
 * Keeps the library's settings in static fields, so the whole process shares one set and each
 * assignment replaces the value for every later reader. Before anything is set, the manager type
 * is Dynamic, the command type is Text, OutPutSourceCode is false and the three strings are null.
 * GetDataBaseType turns a database-type name into DatabaseType.
 */
using System;
using System.Data;

using ElvoVio.Data;

namespace ElvoVio.ORM.Service
{
    /// <summary>
    /// The library's settings, as DataPropertyConfigurationHandler reads them from the section.
    /// </summary>
    public class ApplicationConfiguration
    {
        private static PersistenceManagerType persistenceManagerType = PersistenceManagerType.Dynamic;

        private static String persistenceMangerNamespace;

        private static String persistenceMangerAssembly;

        private static CommandType commandType = CommandType.Text;

        private static Boolean outPutSourceCode;

        private static String sourceCodePath;

        public static PersistenceManagerType PersistenceManagerType
        {
            get { return persistenceManagerType; }
            set { persistenceManagerType = value; }
        }

        public static String PersistenceMangerNamespace
        {
            get { return persistenceMangerNamespace; }
            set { persistenceMangerNamespace = value; }
        }

        public static String PersistenceMangerAssembly
        {
            get { return persistenceMangerAssembly; }
            set { persistenceMangerAssembly = value; }
        }

        public static CommandType CommandType
        {
            get { return commandType; }
            set { commandType = value; }
        }

        public static Boolean OutPutSourceCode
        {
            get { return outPutSourceCode; }
            set { outPutSourceCode = value; }
        }

        public static String SourceCodePath
        {
            get { return sourceCodePath; }
            set { sourceCodePath = value; }
        }

        /// <summary>
        /// Parses a database type name, in any case, into DatabaseType.
        /// </summary>
        public static DatabaseType GetDataBaseType(String databaseType)
        {
            // Enum.Parse with ignoreCase true maps "oracle" or "ORACLE" to Oracle. An unknown name
            // throws ArgumentException, and null throws ArgumentNullException. A numeric string
            // also parses, so "1" gives Oracle.
            return (DatabaseType)Enum.Parse(typeof(DatabaseType), databaseType, true);
        }
    }
}
