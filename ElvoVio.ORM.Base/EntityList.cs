/*
 * Makes a list of entities that describes its columns to data binding through ITypedList. The
 * constructor reads T's metadata and records each field's property name. For a reference field it
 * also records "Field.SubField" for every field of the referenced type. GetItemProperties turns
 * those names into descriptors, rebuilding the PropertyDescriptors lookup on each call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ElvoVio.ORM.Base
{
    [Serializable()]
    public class EntityList<T> : List<T>, ITypedList
    {
        private Dictionary<string, ReferencePropertyDescriptor> propertyDescriptors = null;
        private string[] bingdingProperties = null;
        public EntityList()
        {
            Type type = typeof(T);
            List<string> properties = new List<string>();
            MetaData metaData = MetaDataManager.GetMetadata(type);
            foreach (FieldMetaData fmd in metaData.FieldMetaDatas.Values)
            {
                properties.Add(fmd.PropertyName);
                // Expansion goes one level deep. Fields of the referenced type are listed but not
                // expanded again, so a name like "Customer.Address.City" is never produced.
                if (fmd.IsReferenceObject)
                {
                    MetaData refMetaData = MetaDataManager.GetMetadata(fmd.ReferenceType);
                    foreach (FieldMetaData subFmd in refMetaData.FieldMetaDatas.Values)
                    {
                        properties.Add(fmd.PropertyName + "." + subFmd.PropertyName);
                    }
                }
            }

            bingdingProperties = properties.ToArray();
        }

        /// <summary>
        /// The descriptors GetItemProperties built last, keyed by binding name; null before its
        /// first call.
        /// </summary>
        public Dictionary<string, ReferencePropertyDescriptor> PropertyDescriptors
        {
            get
            {
                return propertyDescriptors;
            }
        }

        /// <summary>
        /// Can be replaced before binding to pick or reorder columns. Setting it to null makes
        /// GetItemProperties return null.
        /// </summary>
        public string[] BingdingProperties
        {
            get
            {
                return bingdingProperties;
            }
            set
            {
                bingdingProperties = value;
            }
        }

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            if (bingdingProperties == null)
                return null;

            Type type =typeof(T);
            ReferencePropertyDescriptor[] propertyDescriptorArray = new ReferencePropertyDescriptor[bingdingProperties.Length];
            propertyDescriptors = new Dictionary<string, ReferencePropertyDescriptor>();
            for (int i = 0; i < propertyDescriptorArray.Length; ++i)
            {
                // The text before the first dot names the property on T: "Customer.Name" gives
                // "Customer", and "Id" stays "Id". Type.GetProperty yields null when T has no such
                // public property.
                string refPropertyName = bingdingProperties[i].Split('.')[0];
                propertyDescriptorArray[i] = new ReferencePropertyDescriptor(bingdingProperties[i], type.GetProperty(refPropertyName));
                // A repeated name keeps both array entries, but the dictionary holds only the last
                // descriptor for it.
                propertyDescriptors[bingdingProperties[i]] = propertyDescriptorArray[i];
            }

            return new PropertyDescriptorCollection(propertyDescriptorArray);   
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return "";
        }
    }
}
