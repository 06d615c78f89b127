/*
 * Exposes an entity property, or a dotted path through referenced objects, as a PropertyDescriptor
 * for component-model binding. A plain name reads and writes the reflected property directly. A
 * dotted name keeps the property of its first segment, walks the remaining segments by reflection
 * on each read, and is read-only. Failures in GetValue and SetValue are rethrown as
 * ElvoVioException with the original message. DescriptorFactory builds these through
 * ReferencePropertyDescriptor.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;

namespace ElvoVio.ORM.Base
{
    public abstract class AbstractPropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// Set only by the constructor for dotted names; it makes IsReadOnly true and SetValue a
        /// no-op.
        /// </summary>
        public bool isReferenceObject = false;

        private String propertyName;

        /// <summary>
        /// For a dotted name this is the first segment's property, so PropertyType and
        /// ComponentType describe that first level, not the final one.
        /// </summary>
        private PropertyInfo propertyInfo;

        public AbstractPropertyDescriptor(String name, PropertyInfo p)
            : base(name, (Attribute[])p.GetCustomAttributes(typeof(Attribute), true))
        {
            propertyName = name;
            propertyInfo = p;
            // A dotted name marks a nested reference path: its attributes are replaced with just
            // the reference converter, and it becomes read-only.
            if (name.Split('.').Length > 1)
            {
                List<Attribute> attList = new List<Attribute>();
                attList.Add(new TypeConverterAttribute(typeof(ReferenceObjectConverter)));
                AttributeArray = attList.ToArray();
                isReferenceObject = true;
            }
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override object GetValue(object component)
        {
            try
            {
                String[] targetProperties = propertyName.Split('.');
                if (targetProperties.Length == 1)
                {
                    // A single-segment name is read straight from the component.
                    return propertyInfo.GetValue(component, null);
                }
                else
                {
                    PropertyInfo pInfo = propertyInfo;
                    // A null first-level object is created with its parameterless constructor and
                    // stored on the component, so reading a binding can change the entity; for
                    // example, reading "Customer.Name" with Customer null assigns a new Customer
                    // and returns its Name.
                    object o = pInfo.GetValue(component, null);
                    if (o == null)
                    {
                        o = Activator.CreateInstance(pInfo.PropertyType);
                        pInfo.SetValue(component, o, null);
                    }
                    // For "A.B.C" the loop runs twice, reading B from A's value and then C from
                    // B's value.
                    for (int i = 0; i < targetProperties.Length - 1; i++)
                    {
                        pInfo = o.GetType().GetProperty(targetProperties[i + 1]);
                        // A null intermediate value after the first level is not created here, so
                        // the next GetProperty call on it fails and is rethrown as
                        // ElvoVioException.
                        o = pInfo.GetValue(o, null);
                    }
                    return o;
                }
            }
            catch (Exception er)
            {
                // Only the message is carried over; the inner exception and its stack trace are
                // dropped.
                throw new ElvoVioException(er.Message);
            }
        }

        public override void ResetValue(object component)
        {
        }

        public override void SetValue(object component, object value)
        {
            try
            {
                if (isReferenceObject)
                {
                    // Writes to dotted paths are ignored without error.
                    return;
                }
                else
                {
                    propertyInfo.SetValue(component, value, null);
                }
            }
            catch (Exception er)
            {
                throw new ElvoVioException(er.Message);
            }
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        public override Type ComponentType
        {
            get
            {
                // The declaring type may be a base class of the bound component.
                return propertyInfo.DeclaringType;
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return isReferenceObject;
            }
        }

        public override Type PropertyType
        {
            get
            {
                // For a dotted name this is the type of the first segment, not of the value
                // GetValue returns.
                return propertyInfo.PropertyType;
            }
        }

    }
}
