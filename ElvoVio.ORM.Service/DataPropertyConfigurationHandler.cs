/*
 * Reads a configuration section's XML and turns it into runtime settings. Create sets static
 * ApplicationConfiguration values for the persistence manager type, the command type and
 * source-code output from single child elements, each compared in lower case and left unchanged
 * when missing or not matching. It then builds a dictionary of DatabaseProperty entries and
 * returns it as the section object. The dictionary is keyed by the first attribute of each
 * DatabaseProperties/DatabaseProperty element, or by "default" when the element has none.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Xml;
using System.Reflection;

using ElvoVio.Data;
using ElvoVio.ORM.Base;
namespace ElvoVio.ORM.Service
{
	/// <summary>
	/// PersistanceService可配置的属性
	/// </summary>
	public class DataPropertyConfigurationHandler: IConfigurationSectionHandler
	{
        /// <summary>
        /// DataPropertyConfigurationHandler类中当前的实现主要用于解析属性文本中的ConnectionString的值
        /// </summary>
        public object Create(object parent, object context,
			System.Xml.XmlNode section)
		{
            // Collects the connection settings by name; it is returned empty when no
            // DatabaseProperty elements exist.
            Dictionary<string, DatabaseProperty> dictProperties = new Dictionary<string, DatabaseProperty>();
            //解析PersistenceManagerType属性

            #region 【PersistenceManagerType配置解析】
            XmlNode node = section.SelectSingleNode("PersistenceManagerType");
            if (!object.Equals(node, null) && node.InnerText.ToLower() == "storedassemble")
            {
                ApplicationConfiguration.PersistenceManagerType = PersistenceManagerType.StoragedAssembley;
                // The namespace and assembly come from attributes on the same element and go with
                // the StoragedAssembley manager type.
                ApplicationConfiguration.PersistenceMangerNamespace = node.Attributes["NameSpace"].InnerText;
                ApplicationConfiguration.PersistenceMangerAssembly = node.Attributes["Assembly"].InnerText;
            }
            #endregion

            #region SqlCommandType的配置
            node = section.SelectSingleNode("SqlCommandType");
            if (!object.Equals(node, null) && node.InnerText.ToLower() == "storedprocedurey")
            {
                ApplicationConfiguration.CommandType = CommandType.StoredProcedure;
            }
            #endregion

            #region 【OutputSourceCode配置解析】
            node = section.SelectSingleNode("OutPutSourceCode");
            if (!object.Equals(node, null) && node.InnerText.ToLower() == "true")
            {
                ApplicationConfiguration.OutPutSourceCode = true;
                // Only the first attribute is read, whatever its name; a blank or whitespace value
                // keeps the current SourceCodePath.
                XmlAttribute attribute = node.Attributes.Count > 0 ? node.Attributes[0] : null;
                if (!object.Equals(attribute, null))
                {
                    if (attribute.InnerText.Trim().Length > 0)
                        ApplicationConfiguration.SourceCodePath = attribute.InnerText;
                }
            }
            #endregion 

            #region 【ConnectionString配置解析】
            XmlNodeList nodelist = section.SelectNodes("DatabaseProperties/DatabaseProperty");
            foreach (XmlNode subnode in nodelist)
            {
                DatabaseProperty dbproperties = new DatabaseProperty();
                // Each entry reads DataBaseType and ConnectionString child elements;
                // GetDataBaseType maps the type text.
                dbproperties.DatabaseType = ApplicationConfiguration.GetDataBaseType(subnode.SelectSingleNode("DataBaseType").InnerText);
                dbproperties.ConnectionString = subnode.SelectSingleNode("ConnectionString").InnerText;
                // An element without attributes becomes the "default" entry, and a second such
                // element throws ElvoVioException.
                if (subnode.Attributes.Count <= 0)
                {
                    if (dictProperties.ContainsKey("default"))
                        throw new ElvoVioException();
                    else
                        dictProperties.Add("default", dbproperties);
                }
                else
                {
                    // Dictionary.Add throws ArgumentException when two elements share a key,
                    // including an attribute value of "default" that clashes with an unnamed
                    // entry.
                    dictProperties.Add(subnode.Attributes[0].InnerText, dbproperties);
                }
            }
            #endregion

            return dictProperties;
		}
	}	
}
