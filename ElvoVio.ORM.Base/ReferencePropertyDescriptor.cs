/*
 * A concrete AbstractPropertyDescriptor that adds nothing; DescriptorFactory.Create returns it for
 * every binding name.
 */
using System;
using System.Reflection;

namespace ElvoVio.ORM.Base
{
    public class ReferencePropertyDescriptor : AbstractPropertyDescriptor
    {
        public ReferencePropertyDescriptor(String name, PropertyInfo p)
            : base(name, p)
        {
        }
    }

}
