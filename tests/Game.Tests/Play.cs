// Starts a scene through the example's host as a fresh run of the game would: the game's statics back at their first values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Example;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    static class Play
    {
        // The runtime runs a type initializer once only (invoking it again does nothing), so the
        // statics' first values are kept here and put back, as copies, for every run.
        static readonly Dictionary<FieldInfo, object> first = new Dictionary<FieldInfo, object>();

        static Play()
        {
            foreach (Type type in typeof(Globals).Assembly.GetTypes())
                if (!type.ContainsGenericParameters)
                    foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral && !f.IsInitOnly)
                            first[f] = Copy(f.GetValue(null));
        }

        static object Copy(object value)
        {
            if (value is Array array) return array.Clone();
            if (value is IList list) return Activator.CreateInstance(value.GetType(), list);
            return value;
        }

        // Each button pressed and released on the pad, as a player taps it; returns what is drawn then.
        public static string Press(Host host, int pad, params string[] buttons)
        {
            foreach (string b in buttons)
            {
                host.Run("press " + pad + " " + b);
                host.Run("wait 0.1");
                host.Run("release " + pad + " " + b);
                host.Run("wait 0.1");
            }
            return host.Run("gui");
        }

        public static Host Start(string scene)
        {
            foreach (KeyValuePair<FieldInfo, object> pair in first)
                pair.Key.SetValue(null, Copy(pair.Value));
            Host host = new Host();
            host.Start(scene);
            return host;
        }
    }
}
