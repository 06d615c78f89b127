using System;

namespace ElvoVio.ORM.Base
{
    /// <summary>
    /// Builds a descriptor for a (dotted) binding name on obj's type, as EntityList does: the
    /// first dotted segment names the property, the whole name goes to the descriptor.
    /// </summary>
    public class DescriptorFactory
    {
        public AbstractPropertyDescriptor Create(String dataPropertyName, object obj)
        {
            return new ReferencePropertyDescriptor(dataPropertyName, obj.GetType().GetProperty(dataPropertyName.Split('.')[0]));
        }
    }
}
