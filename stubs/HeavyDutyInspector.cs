// Stand-in for the HeavyDutyInspector editor plugin: its Comment attribute, which only shows a note
// in the engine's inspector.
using System;

namespace HeavyDutyInspector
{
    [AttributeUsage(AttributeTargets.Field)]
    public class Comment : Attribute
    {
        public Comment(string comment)
        {
        }
    }
}
