using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;
using System.Runtime.ExceptionServices;

namespace Game.Tests
{
    /// <summary>
    /// Runs a test in a fresh load context of the game, its stand-ins and LitJson, so each test
    /// starts with the static state of a newly launched player, as a new process would.
    /// </summary>
    public static class Isolated
    {
        static readonly string[] fresh = { "Game", "UnityEngine", "Plugins", "Player", "GameServer", "Game.Tests", "LitJSON" };

        public static bool InChild { get { return AssemblyLoadContext.GetLoadContext(typeof(Isolated).Assembly) != AssemblyLoadContext.Default; } }

        /// <summary>In the test runner's context: runs the calling test in a fresh context and returns
        /// true (the caller returns); inside that context: returns false and the test goes on.</summary>
        public static bool Run(object test, [CallerMemberName] string method = null)
        {
            if (InChild) return false;
            RunIn(new Context(), test, method);
            return true;
        }

        /// <summary>From inside a test: quits the player and launches it again (a new context) on the
        /// same device, data folder and server, then runs the given method of the test there.</summary>
        public static void Relaunch(object test, string method)
        {
            Environment.SetEnvironmentVariable("GAME_TEST_RELAUNCH", "1");
            try { RunIn(new Context(), test, method); }
            finally { Environment.SetEnvironmentVariable("GAME_TEST_RELAUNCH", null); }
        }

        static void RunIn(AssemblyLoadContext context, object test, string method)
        {
            var assembly = context.LoadFromAssemblyName(typeof(Isolated).Assembly.GetName());
            var type = assembly.GetType(test.GetType().FullName, true);
            object instance = null;
            using (context.EnterContextualReflection())
            try
            {
                instance = Activator.CreateInstance(type);
                type.GetMethod(method).Invoke(instance, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
            }
            finally
            {
                (instance as IDisposable)?.Dispose();
            }
        }

        class Context : AssemblyLoadContext
        {
            static readonly string folder = Path.GetDirectoryName(typeof(Isolated).Assembly.Location);

            protected override Assembly Load(AssemblyName name)
            {
                if (Array.IndexOf(fresh, name.Name) < 0) return null;
                return LoadFromAssemblyPath(Path.Combine(folder, name.Name + ".dll"));
            }
        }
    }
}
