// Stand-in for BLToolkit (BLToolkit.Reflection.TypeAccessor), which no registry here serves:
// only the one member that MivaTo calls.
using System;

namespace BLToolkit.Reflection
{
    public static class TypeAccessor<T>
    {
        public static T CreateInstanceEx()
        {
            return Activator.CreateInstance<T>();
        }
    }
}
