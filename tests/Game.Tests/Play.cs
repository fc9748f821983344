// Starts a scene through the example's host as a fresh run of the game would: the game's statics back at their first values.
using System;
using Example;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    static class Play
    {
        public static Host Start(string scene)
        {
            foreach (Type type in typeof(Globals).Assembly.GetTypes())
                if (type.TypeInitializer != null)
                    type.TypeInitializer.Invoke(null, null);
            Host host = new Host();
            host.Start(scene);
            return host;
        }
    }
}
