// Stand-in for the Advanced Inspector asset, which can't be had here: only the attribute the scripts use.
using System;

namespace AdvancedInspector
{
    public class InspectAttribute : Attribute
    {
        public InspectAttribute(bool first, bool second)
        {
        }
    }
}
