// Stand-in for EasyEditor: Inspector attributes (a method shown as a button, a field shown on a condition); no effect at run time.
using System;

namespace EasyEditor
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class InspectorAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class VisibilityAttribute : Attribute
    {
        public VisibilityAttribute(string member, object value) { }
    }
}
