using System;

namespace ElvoVio.ORM.Base
{
    /// <summary>
    /// Create always returns null whatever the arguments.
    /// </summary>
    public class DescriptorFactory
    {
        public AbstractPropertyDescriptor Create(String dataPropertyName, object obj)
        {
            return null;
        }
    }
}
