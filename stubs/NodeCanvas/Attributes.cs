// Replacement for NodeCanvas (ParadoxNotion.Design): the editor attributes on tasks and their fields; no effect at run time.
using System;

namespace ParadoxNotion.Design
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CategoryAttribute : Attribute
    {
        public CategoryAttribute(string category) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RequiredFieldAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaFieldAttribute : Attribute
    {
        public TextAreaFieldAttribute(float height) { }
    }
}
