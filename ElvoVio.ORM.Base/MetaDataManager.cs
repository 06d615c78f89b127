using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Reflection;

namespace ElvoVio.ORM.Base
{
    /// <summary>
    /// Builds and caches entity metadata, and checks the mapping. The static cache has no locking.
    /// </summary>
    public class MetaDataManager
    {
        static Dictionary<Type, MetaData> metaDataCache = new Dictionary<Type, MetaData>();

        /// <summary>
        /// Get the metadata from cache. If not exists, parse the specified type,
        /// stored it to cache, Then return it
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public static MetaData GetMetadata(Type t)
        {
            // The check and the Add are separate steps, so two threads could both parse the same
            // type, and the second Add would throw.
            if (metaDataCache.ContainsKey(t))
            {
                return metaDataCache[t];
            }
            else
            {
                metaDataCache.Add(t, ParseMetaData(t));
                return metaDataCache[t];
            }
        }

        /// <summary>
        /// Parse meta data
        /// For each class, the following features need to be analyzed:
        /// 1 : Entity class is mapped to the table name
        ///     table attribute: TableMap, it can ignore
        /// 2 : Entity class mapping to the columns attribute
        ///     list all the public property, but if they are marked as Exclusive, then ignore
        /// 3 : Object of association
        ///     That is a reference attribute, marked as ReferenceObject
        /// 4 : Object of association
        ///     That is a subobject attribute marked as SubObject
        /// 5 : self-growth
        ///     store the key first increase column and also the increased step
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        private static MetaData ParseMetaData(Type t)
        {
            MetaData metaData = new MetaData();
            metaData.ClassName = t.Name;
            metaData.EntityType = t;
            // 1. table attributes
            TableMapAttribute tm = (TableMapAttribute)Attribute.GetCustomAttribute(t, typeof(TableMapAttribute));
            if (tm != null)
                metaData.MapTable = tm.TableName;
            else
                metaData.MapTable = t.Name;
            // Like MapTable, a type without TableMapAttribute is allowed: it has no primary keys.
            metaData.PrimaryKeys = object.Equals(tm, null) ? new String[0] : tm.PrimaryKeys;
            if (metaData.PrimaryKeys.Length > 1)
                metaData.IsMultiPrimaryKey = true;
            else
                metaData.IsMultiPrimaryKey = false;
            // 1. loop through all the public propertie
            PropertyInfo[] propertyInfos = t.GetProperties();
            metaData.FieldMetaDatas = new Dictionary<string, FieldMetaData>(propertyInfos.Length);

            foreach (PropertyInfo csharpProperty in propertyInfos)
            {
                ExclusiveAttribute exclusiveAttribute = (ExclusiveAttribute)Attribute.GetCustomAttribute(csharpProperty, typeof(ExclusiveAttribute));

                if (!object.Equals(exclusiveAttribute, null))
                {
                    continue;
                }

                FieldMetaData fieldMetaData = new FieldMetaData();
                fieldMetaData.PropertyInfo = csharpProperty;
                fieldMetaData.PropertyName = csharpProperty.Name;
                fieldMetaData.DeclaringType = csharpProperty.DeclaringType;
                // columns mapapping
                ColumnMapAttribute columnMapAttribute = (ColumnMapAttribute)Attribute.GetCustomAttribute(csharpProperty, typeof(ColumnMapAttribute));

                if (!object.Equals(null, columnMapAttribute))
                {
                    fieldMetaData.ColumnName = columnMapAttribute.ColumnName;
                    fieldMetaData.DbType = columnMapAttribute.DbType;
                    fieldMetaData.DefaultValue = columnMapAttribute.DefaultValue;
                }
                else
                {
                    fieldMetaData.ColumnName = fieldMetaData.PropertyName;
                    fieldMetaData.DbType = GetDbType(csharpProperty.PropertyType);

                    // Unmapped properties get String.Empty as their default value, not null,
                    // whatever their type.
                    fieldMetaData.DefaultValue = String.Empty;
                }
                //2. reference object
                ReferenceObjectAttribute referencePropertyAttribute = (ReferenceObjectAttribute)Attribute.GetCustomAttribute(csharpProperty, typeof(ReferenceObjectAttribute));
                if (!object.Equals(null, referencePropertyAttribute))
                {
                    fieldMetaData.IsReferenceObject = true;

                    fieldMetaData.ReferenceType = referencePropertyAttribute.ReferenceType;
                    fieldMetaData.PrimaryKey = referencePropertyAttribute.PrimaryKey;
                    fieldMetaData.ForeignKey = referencePropertyAttribute.ForeignKey;
                    // set reference column name to foreign key
                    fieldMetaData.ColumnName = fieldMetaData.ForeignKey;
                    metaData.ReferenceObjects.Add(fieldMetaData.PropertyName);
                }
                else
                {
                    //3. sub object
                    SubObjectAttribute subobjectAttribute = (SubObjectAttribute)Attribute.GetCustomAttribute(csharpProperty, typeof(SubObjectAttribute));

                    if (!object.Equals(null, subobjectAttribute))
                    {
                        fieldMetaData.IsSubObject = true;
                        fieldMetaData.SubObjectType = subobjectAttribute.SubObjectType;
                        fieldMetaData.PrimaryKey = subobjectAttribute.PrimaryKey;
                        fieldMetaData.ForeignKey = subobjectAttribute.ForeignKey;
                        // Sub-objects have no column in this table; GetDbColumns skips them.
                        fieldMetaData.ColumnName = null;
                        metaData.SubObjects.Add(fieldMetaData.PropertyName);
                    }

                }

                //4. automatic growth attribute

                AutoIncreaseAttribute autoIncreaseAttribute = (AutoIncreaseAttribute)Attribute.GetCustomAttribute(csharpProperty, typeof(AutoIncreaseAttribute));
                if (!object.Equals(null, autoIncreaseAttribute))
                {
                    fieldMetaData.AutoIncrease = metaData.HasAutoIncreasePorperty = true;
                    fieldMetaData.Step = autoIncreaseAttribute.Step;
                    // If several properties are marked auto-increase, the last one enumerated wins
                    // here.
                    metaData.AutoIncreasePorperty = fieldMetaData.PropertyName;
                }



                // Add throws if a name occurs twice, for example when a property hides one from a
                // base class with new.
                metaData.FieldMetaDatas.Add(fieldMetaData.PropertyName, fieldMetaData);

            }

            return metaData;

        }

        /// <summary>
        /// get the Database type by provided type of c#
        /// </summary>
        /// <param name="propertyType"></param>
        /// <returns></returns>
        private static DbType GetDbType(Type propertyType)
        {
            // Order matters only on the first match; the unmatched types, including enums, fall
            // through to DbType.String.
            if (propertyType == typeof(int) || propertyType == typeof(Nullable<Int32>)) return DbType.Int32;
            if (propertyType == typeof(short) || propertyType == typeof(Nullable<Int16>)) return DbType.Int16;
            if (propertyType == typeof(long) || propertyType == typeof(Nullable<Int64>)) return DbType.Int64;
            if (propertyType == typeof(String)) return DbType.String;
            if (propertyType == typeof(Boolean) || propertyType == typeof(Nullable<Boolean>)) return DbType.Boolean;
            if (propertyType == typeof(decimal) || propertyType == typeof(Nullable<decimal>)) return DbType.Decimal;
            if (propertyType == typeof(double) || propertyType == typeof(Nullable<double>)) return DbType.Double;
            if (propertyType == typeof(float) || propertyType == typeof(Nullable<float>)) return DbType.Single;
            if (propertyType == typeof(DateTime) || propertyType == typeof(Nullable<DateTime>)) return DbType.DateTime;
            if (propertyType == typeof(Byte[])) return DbType.Binary;
            return DbType.String;
        }

        /// <summary>
        /// get all dabase columns 
        /// </summary>
        /// <param name="entityType"></param>
        /// <returns></returns>
        public static List<String> GetDbColumns(Type entityType)
        {
            MetaData metaData = GetMetadata(entityType);
            List<String> dbColumns = new List<string>();

            foreach (FieldMetaData fieldMetaData in metaData.FieldMetaDatas.Values)
            {
                if (!fieldMetaData.IsSubObject)
                {
                    if (!fieldMetaData.IsReferenceObject)
                        dbColumns.Add(fieldMetaData.ColumnName);
                    else
                        dbColumns.Add(fieldMetaData.ForeignKey);
                }
            }

            return dbColumns;
        }

        /// <summary>
        /// Obtains get the primary key value
        /// </summary>
        /// <param name="entityType">entity type</param>
        /// <returns>primary key</returns>
        public static String[] GetKeyColumns(Type entityType)
        {
            return GetMetadata(entityType).PrimaryKeys;
        }

        /// <summary>
        /// Obtain all columns except the primary keys
        /// </summary>
        /// <param name="entityType">实体类型</param>
        /// <returns>columns except the primary keys</returns>
        public static List<String> GetColumnsExceptKey(Type entityType)
        {
            String[] keys = GetKeyColumns(entityType);
            List<String> dbColumns = GetDbColumns(entityType);
            for (int i = 0; i < keys.Length; i++)
            {
                // Key names are removed by exact column name; a key not in the column list is
                // ignored.
                dbColumns.Remove(keys[i]);
            }
            return dbColumns;
        }


        /// <summary>
        /// Table mapping names
        /// </summary>
        /// <param name="entityType">In the form of entity</param>
        /// <returns>entity mapping table name</returns>
        public static String GetMappedTableName(Type entityType)
        {
            return GetMetadata(entityType).MapTable;
        }

        /// <summary>
        ///  auto generated key word
        /// </summary>
        /// <param name="entityType"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public static Boolean GetAutoInscreaseProperty(Type entityType, out String propertyName)
        {
            MetaData metaData = GetMetadata(entityType);
            // No auto-increase property gives false and an empty name.
            if (object.Equals(metaData.AutoIncreasePorperty, null) || metaData.AutoIncreasePorperty == "")
            {
                propertyName = String.Empty;
                return false;
            }
            else
            {
                propertyName = metaData.AutoIncreasePorperty;
                return metaData.FieldMetaDatas[propertyName].AutoIncrease;
            }

        }

        /// <summary>
        /// validate all the entity class define in the assembly If there is an error
        /// Then throw an exception for each error message, always throw after all
        /// validation completes
        /// </summary>
        /// <param name="assembly"></param>
        public static void Validate(Assembly assembly)
        {
            // Clearing the cache means only types with TableMap from this assembly, plus types
            // they reference, are validated afterwards.
            metaDataCache.Clear();
            Type[] types = assembly.GetTypes();
            for (int i = 0; i < types.Length; i++)
            {
                Type type = types[i];
                TableMapAttribute tableMap = (TableMapAttribute)Attribute.GetCustomAttribute(type, typeof(TableMapAttribute));
                if (tableMap != null)
                {
                    GetMetadata(type);
                }
            }
            List<String> msgs = new List<String>();
            // A copy is enumerated: GetMetadata inside Validate(metaData) can add referenced types
            // to the cache during this loop.
            foreach (MetaData metaData in new List<MetaData>(metaDataCache.Values))
            {
                try
                {
                    // Each entity stops at its first faulty property, so at most one message per
                    // entity is collected here.
                    Validate(metaData);
                }
                catch (Exception ex)
                {
                    msgs.Add("Validate " + metaData.ClassName + " Configuration error:" + ex.Message);
                }
            }

            if (msgs.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("ElvoVio.ORM Exception,ORM Configuration error:");
                for (int i = 0; i < msgs.Count; i++)
                {
                    sb.AppendLine(((i + 1).ToString()) + "¡¢" + msgs[i] + "¡£");
                }
                throw new ElvoVioException(sb.ToString());
            }
        }
        public static void Validate()
        {
            foreach (MetaData metaData in new List<MetaData>(metaDataCache.Values))
            {
                Validate(metaData);
            }
        }

        public static void Validate(Type type)
        {
            MetaData metaData = GetMetadata(type);
            Validate(metaData);
        }
        /// <summary>
        /// Validate the specified class of property, check elements :
        ///  auto growth element if present, Then check the property can only be
        /// numeric type subobject if defined, Then check that the kind of configuration
        /// of attribute property Throws a ElvoVioException with the message information, or
        /// proceed with subsequent validation if there is no error
        /// </summary>
        /// <param name="meta"> meta data</param>
        private static void Validate(MetaData meta)
        {
            StringBuilder sb = new StringBuilder();

            foreach (FieldMetaData fieldMetaData in meta.FieldMetaDatas.Values)
            {

                if (fieldMetaData.AutoIncrease)
                {
                    if (!fieldMetaData.PropertyInfo.PropertyType.Equals(typeof(Int16)) &&
                        !fieldMetaData.PropertyInfo.PropertyType.Equals(typeof(Nullable<Int32>)) &&
                        !fieldMetaData.PropertyInfo.PropertyType.Equals(typeof(Int32)) &&
                        !fieldMetaData.PropertyInfo.PropertyType.Equals(typeof(Nullable<Int64>)) &&
                             !fieldMetaData.PropertyInfo.PropertyType.Equals(typeof(Int64)))
                    {
                        String strMsg = fieldMetaData.DeclaringType.Name + "." + fieldMetaData.PropertyName + "The data type of auto inrease column must be number!";
                        sb.AppendLine(strMsg);
                    }
                }

                // Properties of types in the System namespace count as basic types and cannot be
                // references or sub-objects. Generic collections live in other namespaces.
                if (fieldMetaData.PropertyInfo.PropertyType.Namespace.Equals("System"))
                {
                    if ((fieldMetaData.IsReferenceObject || fieldMetaData.IsSubObject))
                    {
                        String strMsg = fieldMetaData.DeclaringType.Name + "." + fieldMetaData.PropertyName + " Configuration error.";
                        sb.AppendLine(strMsg);
                    }
                }
                else
                {
                    if (fieldMetaData.IsSubObject)
                    {
                        // The first primary key is a column name; its property may be named otherwise.
                        FieldMetaData primaryKeyFieldMetaData = GetFieldByColumn(meta, meta.PrimaryKeys[0]);
                        if (!fieldMetaData.PrimaryKey.Equals(primaryKeyFieldMetaData.ColumnName))
                        {
                            String strMsg = fieldMetaData.DeclaringType.Name + "." + fieldMetaData.PropertyName +
                            "Setup error.\r\n" +
                            "                                            The PrimarKey you setup must be the PK of the current entity." +
                            "\\nAlert:should change " + fieldMetaData.PrimaryKey + " to " + primaryKeyFieldMetaData.ColumnName;
                            sb.AppendLine(strMsg);
                        }
                        bool foriegnKeyMatch = false;
                        MetaData subMetaData = GetMetadata(fieldMetaData.SubObjectType);
                        foreach (FieldMetaData tFieldMetaData in subMetaData.FieldMetaDatas.Values)
                        {
                            if (!object.Equals(tFieldMetaData.ColumnName, null) && tFieldMetaData.ColumnName.Equals(fieldMetaData.ForeignKey))
                            {
                                foriegnKeyMatch = true;

                                // A foreign key property whose type is this entity itself is a
                                // back reference, so its type is not compared with the key type.
                                if (!meta.EntityType.Equals(tFieldMetaData.PropertyInfo.PropertyType))
                                {
                                    if (!primaryKeyFieldMetaData.PropertyInfo.PropertyType.Equals(tFieldMetaData.PropertyInfo.PropertyType))
                                    {
                                        String htMsg = "The data type of primary key " + meta.ClassName + "." + primaryKeyFieldMetaData.PropertyName + " and forgin key "
                                            + subMetaData.ClassName + "." + tFieldMetaData.PropertyName + " doesn't match!";
                                        sb.AppendLine(htMsg);

                                    }

                                }
                                break;
                            }
                        }

                        // A sub-object of the entity's own type is not required to have a matching
                        // foreign key column.
                        if (!fieldMetaData.SubObjectType.Equals(meta.EntityType))//If the property association is the entity itself, skip inspection
                        {
                            if (!foriegnKeyMatch)
                            {
                                String htMsg = fieldMetaData.DeclaringType.Name + "." + fieldMetaData.PropertyName +
                                "Configuration error. Didn't find the corresponding column of the foreignKey in subobject " + subMetaData.ClassName + ".";
                                sb.AppendLine(htMsg);
                            }
                        }
                    }
                    else if (fieldMetaData.IsReferenceObject)
                    {
                        MetaData referenceMeta = GetMetadata(fieldMetaData.ReferenceType);
                        // Same lookup rule as for sub-objects: the referenced entity's first key
                        // column is looked up among its fields' columns.
                        FieldMetaData primaryKeyFieldMetaData = GetFieldByColumn(referenceMeta, referenceMeta.PrimaryKeys[0]);
                        if (!fieldMetaData.PrimaryKey.Equals(primaryKeyFieldMetaData.ColumnName))
                        {
                            String strMsg = fieldMetaData.DeclaringType.Name + "." + fieldMetaData.PropertyName + "Setup error." +
                                "The PrimaryKey you setup must be the PK of the current entity." +
                                "\\nAlert: should change " + fieldMetaData.PrimaryKey + " to " + primaryKeyFieldMetaData.ColumnName;
                            sb.AppendLine(strMsg);
                        }

                    }
                    else
                    {
                        // A non-System type without reference or sub-object mapping is an error
                        // unless marked Exclusive.
                        String ht = fieldMetaData.DeclaringType.Name + "." + fieldMetaData.PropertyName + "Configuration error. Propert type must be basic data type, or must be configured as refrence object, of marked with 'ExclusiveAttribute'.";
                        sb.AppendLine(ht);
                    }
                }

                // Because sb keeps growing, this throws on the first property that adds any
                // message.
                String exceptionMsg = sb.ToString().Trim();
                if (exceptionMsg.Length > 0)
                {
                    throw new ElvoVioException(exceptionMsg);
                }
            }
        }

        /// <summary>
        /// The field mapped to the column; else the field of that property name.
        /// </summary>
        private static FieldMetaData GetFieldByColumn(MetaData meta, String columnName)
        {
            foreach (FieldMetaData fieldMetaData in meta.FieldMetaDatas.Values)
            {
                if (columnName.Equals(fieldMetaData.ColumnName))
                {
                    return fieldMetaData;
                }
            }
            return meta.FieldMetaDatas[columnName];
        }
    }
}
