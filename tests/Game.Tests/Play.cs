// Starts a scene through the example's host as a fresh run of the game would: the game's statics back at their first values.
using System;
using System.Reflection;
using System.Reflection.Emit;
using Example;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    static class Play
    {
        public static Host Start(string scene)
        {
            // TypeInitializer.Invoke does not run a type initializer again, and the compiler leaves out
            // initialisers to a default value (spawn = false): clear every static, then call the .cctor.
            foreach (Type type in typeof(Globals).Assembly.GetTypes())
            {
                if (type.ContainsGenericParameters)
                    continue;
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!field.IsLiteral && !field.IsInitOnly)
                        field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                if (type.TypeInitializer != null)
                {
                    DynamicMethod rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, type.Module, true);
                    ILGenerator il = rerun.GetILGenerator();
                    il.Emit(OpCodes.Call, type.TypeInitializer);
                    il.Emit(OpCodes.Ret);
                    rerun.Invoke(null, null);
                }
            }
            Host host = new Host();
            host.Start(scene);
            return host;
        }
    }
}
