/*
 * Checks that DataPropertyConfigurationHandler.Create, given a section element built in memory,
 * sets the static ApplicationConfiguration settings and returns the databases keyed by name. Entry
 * fills in an optional attribute, the type name and the connection string of one database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;

using ElvoVio.Data;
using ElvoVio.ORM.Base;
using ElvoVio.ORM.Service;
using Xunit;

namespace ElvoVio.ORM.Tests
{
    public class ConfigurationTests
    {
        private const String Entry = "<DatabaseProperty{0}><DataBaseType>{1}</DataBaseType><ConnectionString>{2}</ConnectionString></DatabaseProperty>";

        private static XmlNode Section(String entries)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml("<ElvoVio>" +
                "<PersistenceManagerType NameSpace=\"Shop.Managers\" Assembly=\"Shop.Managers.dll\">StoredAssemble</PersistenceManagerType>" +
                "<SqlCommandType>StoredProcedurey</SqlCommandType>" +
                "<OutPutSourceCode path=\"generated\">True</OutPutSourceCode>" +
                "<DatabaseProperties>" + entries + "</DatabaseProperties></ElvoVio>");
            return document.DocumentElement;
        }

        [Fact]
        public void SectionSetsTheSettingsAndNamesTheDatabases()
        {
            String entries = String.Format(Entry, "", "SqlServer", "main") + String.Format(Entry, " name=\"reports\"", "oracle", "reporting");
            // Create gets null for its first two arguments, so the handler is expected to read
            // only the XML node.
            Dictionary<string, DatabaseProperty> properties = (Dictionary<string, DatabaseProperty>)new DataPropertyConfigurationHandler().Create(null, null, Section(entries));

            // These settings are static, so the asserts read what this Create call has just
            // written.
            Assert.Equal(PersistenceManagerType.StoragedAssembley, ApplicationConfiguration.PersistenceManagerType);
            Assert.Equal("Shop.Managers", ApplicationConfiguration.PersistenceMangerNamespace);
            Assert.Equal("Shop.Managers.dll", ApplicationConfiguration.PersistenceMangerAssembly);
            Assert.Equal(CommandType.StoredProcedure, ApplicationConfiguration.CommandType);
            Assert.True(ApplicationConfiguration.OutPutSourceCode);
            Assert.Equal("generated", ApplicationConfiguration.SourceCodePath);
            Assert.Equal(2, properties.Count);
            // The entry without a name attribute is stored under the key "default", and the
            // lower-case "oracle" still yields DatabaseType.Oracle.
            Assert.Equal("main", properties["default"].ConnectionString);
            Assert.Equal(DatabaseType.Oracle, properties["reports"].DatabaseType);

            String twoDefaults = String.Format(Entry, "", "MySql", "a") + String.Format(Entry, "", "Access", "b");
            // Two unnamed entries would both take the "default" key, and the handler is expected
            // to throw ElvoVioException for that.
            Assert.Throws<ElvoVioException>(() => new DataPropertyConfigurationHandler().Create(null, null, Section(twoDefaults)));
        }
    }
}
