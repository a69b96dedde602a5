/*
 * Marks fields with an attribute whose Check returns true for every object.
 */
using System;

namespace TORVAVIO
{
    [AttributeUsage(AttributeTargets.Field)]
    public class FromScene : Attribute
    {
        public static bool Check(object o)
        {
            return true;
        }
    }
}
