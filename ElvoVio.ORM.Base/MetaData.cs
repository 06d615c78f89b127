/*
 * Holds what MetaDataManager.ParseMetaData derives from one entity type: the table name, the key
 * columns, a FieldMetaData per mapped property, and the names of its reference, sub-object and
 * auto-increase properties. MetaDataManager.GetMetadata caches one instance per type and shares it
 * with all callers, so a value changed through these setters affects every later lookup until
 * Validate(Assembly) clears the cache.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Data;

namespace ElvoVio.ORM.Base
{
    public class MetaData
    {
        /// <summary>
        /// The public field and IsMultiPrimaryKey share this storage; the parser sets it true only
        /// when there are two or more keys.
        /// </summary>
        public bool isMultiPrimaryKey = false;

        private String className;

        private String nameSpace;

        /// <summary>
        /// This is the class name when there is no TableMapAttribute.
        /// </summary>
        public String mapTable;

        /// <summary>
        /// These are column names, not property names. The array is empty when there is no
        /// TableMapAttribute and stays null until the parser sets it.
        /// </summary>
        private String[] primaryKeys;

        public bool hasAutoIncreasePorperty;

        /// <summary>
        /// GetAutoInscreaseProperty treats null or "" here as meaning there is no auto-increase
        /// property.
        /// </summary>
        public String autoIncreasePorperty;

        private Type entityType;

        /// <summary>
        /// The dictionary is keyed by property name, and ParseMetaData replaces it with one sized
        /// to the type's public property count. Excluded properties have no entry.
        /// </summary>
        Dictionary<String, FieldMetaData> fieldMetaDatas = new Dictionary<string, FieldMetaData>();

        /// <summary>
        /// Property names are added in the order returned by reflection; the same holds for
        /// referenceObjects.
        /// </summary>
        private List<String> subObjects = new List<string>();

        private List<String> referenceObjects = new List<String>();


        public String ClassName
        {
            get { return className; }
            set { className = value; }
        }


        public String NameSpace
        {
            get { return nameSpace; }
            set { nameSpace = value; }
        }

        public Type EntityType
        {
            get { return entityType; }
            set { entityType = value; }
        }

        public String MapTable
        {
            get { return mapTable; }
            set { mapTable = value; }
        }

        public Boolean IsMultiPrimaryKey
        {
            get { return isMultiPrimaryKey; }
            set { isMultiPrimaryKey = value; }
        }

        public String[] PrimaryKeys
        {
            get { return primaryKeys; }
            set { primaryKeys = value; }
        }

        public Boolean HasAutoIncreasePorperty
        {
            get { return hasAutoIncreasePorperty; }
            set { hasAutoIncreasePorperty = value; }
        }

        public String AutoIncreasePorperty
        {
            get { return autoIncreasePorperty; }
            set { autoIncreasePorperty = value; }
        }

        public Dictionary<String, FieldMetaData> FieldMetaDatas
        {
            get { return fieldMetaDatas; }
            set { fieldMetaDatas = value; }
        }

        public List<String> SubObjects
        {
            get { return subObjects; }
            set { subObjects = value; }
        }

        public List<String> ReferenceObjects
        {
            get { return referenceObjects; }
            set { referenceObjects = value; }
        }

    }


    /// <summary>
    /// normal or reference and subobject data
    /// </summary>
    [Serializable]
    public class FieldMetaData
    {
        private int size = 1;

        /// <summary>
        /// The parser tests for a reference first, so at most one of this flag and isSubObject is
        /// set.
        /// </summary>
        private bool isReferenceObject = false;

        private bool isSubObject = false;

        /// <summary>
        /// This is overwritten with the attribute's Step only for auto-increase properties.
        /// </summary>
        private int step = 1;

        private String propertyName;

        /// <summary>
        /// This is the property name by default, the ColumnMap name when one is given, the foreign
        /// key for a reference, and null for a sub-object. GetFieldByColumn and the foreign-key
        /// match in Validate compare against it.
        /// </summary>
        private String columnName;

        private DbType dbtype;

        /// <summary>
        /// This is String.Empty when there is no ColumnMapAttribute; otherwise it is the
        /// attribute's value, which can be null.
        /// </summary>
        private Object defaultValue;

        private Type referenceType;

        private Type subObjectType;

        /// <summary>
        /// PrimaryKey and ForeignKey are copied from the reference or sub-object attribute and stay
        /// null otherwise.
        /// </summary>
        private String primaryKey;

        private String foreignKey;

        private bool autoIncrease;

        /// <summary>
        /// This may be a base class of the entity; Validate uses its name in error messages.
        /// </summary>
        private Type declaringType;

        /// <summary>
        /// Validate reads this property's type for the auto-increase check, the "System" namespace
        /// test, and the key type comparison.
        /// </summary>
        private PropertyInfo propertyInfo;

        public int Size
        {
            get { return size; }
            set { size = value; }
        }


        public String PropertyName
        {
            get { return propertyName; }
            set { propertyName = value; }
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


        public Boolean IsReferenceObject
        {
            get { return isReferenceObject; }
            set { isReferenceObject = value; }
        }

        public Boolean IsSubObject
        {
            get { return isSubObject; }
            set { isSubObject = value; }
        }


        public Type ReferenceType
        {
            get { return referenceType; }
            set { referenceType = value; }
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

        public Boolean AutoIncrease
        {
            get { return autoIncrease; }
            set { autoIncrease = value; }
        }

        public int Step
        {
            get { return step; }
            set { step = value; }
        }

        public Type DeclaringType
        {
            get { return declaringType; }
            set { declaringType = value; }
        }

        public PropertyInfo PropertyInfo
        {
            get { return propertyInfo; }
            set { propertyInfo = value; }
        }
    }

}
