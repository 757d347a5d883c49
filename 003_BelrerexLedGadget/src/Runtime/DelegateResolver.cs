/*
 * Fills the static delegate fields of a type chosen by TypeDef row, binding each field to a method
 * whose token is derived from that field's token, all resolved in this assembly's manifest module.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace DraroNex.Runtime
{
    internal class DelegateResolver
    {
        internal delegate void ObjectHandler(object o);

        internal static Module ManifestModule;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResolveDelegates(int typemdt)
        {
            // typemdt is a TypeDef row number, and adding 0x02000000 makes it a full TypeDef
            // token.
            Type type = ManifestModule.ResolveType(0x02000000 + typemdt);
            foreach (FieldInfo field in type.GetFields())
            {
                // The method token is the field's full metadata token plus 0x06000000.
                MethodInfo methodInfo = (MethodInfo)ManifestModule.ResolveMethod(field.MetadataToken + 0x06000000); 
                field.SetValue(null, (MulticastDelegate)Delegate.CreateDelegate(type, methodInfo)); 
            } 
        } 
        static DelegateResolver() 
        { 
            ManifestModule = typeof(DelegateResolver).Assembly.ManifestModule;
        } 
    }
}
