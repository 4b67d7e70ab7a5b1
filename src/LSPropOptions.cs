using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Kingshop.Entity
{
    /// <summary>
    /// The option set shown in a PropertyGrid: each option added is one property, in the order
    /// added.
    /// </summary>
    public class LSPropOptions : CustomTypeDescriptor
    {
        private readonly List<PropertyDescriptor> options = new List<PropertyDescriptor>();

        public void Add(PropertyDescriptor option)
        {
            options.Add(option);
        }

        public override PropertyDescriptorCollection GetProperties()
        {
            return new PropertyDescriptorCollection(options.ToArray(), true);
        }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return GetProperties();
        }

        public override object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }
    }
}
