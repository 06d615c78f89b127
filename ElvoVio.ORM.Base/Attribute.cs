/*
 * Declares the attributes that mark entity classes and properties for the mapping that
 * MetaDataManager.ParseMetaData reads: the table and key columns on a class, and on properties the
 * column name, type and default, exclusion, reference and sub-object relations, and auto-increase.
 * Each attribute only holds its constructor values behind settable properties. No checks are made
 * here; MetaDataManager.Validate checks relation keys and auto-increase types later.
 */
using System;
using System.Data;

namespace ElvoVio.ORM.Base
{
    [AttributeUsage(AttributeTargets.Class)]
    public class XmlFileMapAttribute : Attribute
    {
        private Boolean xmlFileMap;

        private String mapFile;

        public XmlFileMapAttribute(Boolean xmlFileMap, string mapFile)
        {
            this.xmlFileMap = xmlFileMap;
            this.mapFile = mapFile;
        }



        public Boolean XmlFileMap
        {
            get { return xmlFileMap; }
            set { xmlFileMap = value; }
        }

        public String MapFile
        {
            get { return mapFile; }
            set { mapFile = value; }
        }
    }

    /// <summary>
    /// Without this attribute the column is the property name, its DbType comes from GetDbType, and
    /// its default is String.Empty. A ReferenceObject or SubObject attribute on the same property
    /// still overrides the column name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ColumnMapAttribute : Attribute
    {
        private String columnName;

        private DbType dbtype;

        /// <summary>
        /// Stays null when the two-argument constructor is used.
        /// </summary>
        private Object defaultValue;

        public ColumnMapAttribute(String columnName, DbType dbtype)
        {
            this.columnName = columnName;
            this.dbtype = dbtype;
        }

        public ColumnMapAttribute(String columnName, DbType dbtype, Object defaultValue)
        {
            this.columnName = columnName;
            this.dbtype = dbtype;
            this.defaultValue = defaultValue;
        }

        public String ColumnName
        {
            get { return columnName; }
            set { columnName = value; }
        }

        public DbType DbType
        {
            get { return dbtype; }
            set { dbtype = value; }
        }

        public Object DefaultValue
        {
            get { return defaultValue; }
            set { defaultValue = value; }
        }

    }

    /// <summary>
    /// Without this attribute the table is the class name and the entity has no keys. With more
    /// than one key the entity is marked multi-key, but Validate checks relations only against the
    /// first key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TableMapAttribute : Attribute
    {
        private String tableName;

        private String[] primaryKeys;

        /// <summary>
        /// PrimaryKeys are column names; an entity without this attribute has none.
        /// </summary>
        public TableMapAttribute(String tableName, params String[] primaryKeys)
        {
            this.tableName = tableName;
            // Because the keys are a params array, passing no keys gives an empty array rather
            // than null.
            this.primaryKeys = primaryKeys;
        }


        public String TableName
        {
            get { return tableName; }
            set { tableName = value; }
        }

        public String[] PrimaryKeys
        {
            get { return primaryKeys; }
            set { primaryKeys = value; }
        }
    }

    /// <summary>
    /// A property marked this way is skipped entirely: it gets no FieldMetaData and no column.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ExclusiveAttribute : Attribute
    {

        public ExclusiveAttribute()
        {
        }

    }

    /// <summary>
    /// PrimaryKey must equal the column of the referenced type's first key, and ForeignKey becomes
    /// this property's column. The parameterless constructor leaves all three values null.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ReferenceObjectAttribute : Attribute
    {
        private Type referenceType;

        private String primaryKey;

        private String foreignKey;

        public ReferenceObjectAttribute(Type referenceType, String primaryKey, String foreignKey)
        {
            this.referenceType = referenceType;
            this.primaryKey = primaryKey;
            this.foreignKey = foreignKey;
        }

        public ReferenceObjectAttribute()
        {
        }

        public Type ReferenceType
        {
            get { return referenceType; }
            set { referenceType = value; }
        }

        public String PrimaryKey
        {
            get { return primaryKey; }
            set { primaryKey = value; }
        }

        public String ForeignKey
        {
            get { return foreignKey; }
            set { foreignKey = value; }
        }

    }

    /// <summary>
    /// PrimaryKey must equal the owning entity's first key column, and ForeignKey must match a
    /// column of SubObjectType. The column is set to null, so the property is left out of
    /// GetDbColumns. A property that also carries ReferenceObjectAttribute is parsed only as a
    /// reference.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SubObjectAttribute : Attribute
    {
        private Type subObjectType;

        private String primaryKey;

        private String foreignKey;

        public SubObjectAttribute(Type subObjectType, String primaryKey, String foreignKey)
        {
            this.subObjectType = subObjectType;
            this.primaryKey = primaryKey;
            this.foreignKey = foreignKey;
        }

        public SubObjectAttribute()
        {
        }



        public Type SubObjectType
        {
            get { return subObjectType; }
            set { subObjectType = value; }
        }


        public String PrimaryKey
        {
            get { return primaryKey; }
            set { primaryKey = value; }
        }

        public String ForeignKey
        {
            get { return foreignKey; }
            set { foreignKey = value; }
        }
    }

    /// <summary>
    /// Validate accepts only Int16, Int32, Int64, Nullable Int32 or Nullable Int64 properties. If
    /// several properties carry it, the last one parsed is the entity's AutoIncreasePorperty.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class AutoIncreaseAttribute : Attribute
    {
        private int step = 1;//default increase by 1 each time

        public AutoIncreaseAttribute() { }

        public AutoIncreaseAttribute(int step)
        {
            this.step = step;
        }


        public int Step
        {
            get { return step; }
            set { step = value; }
        }
    }
}
