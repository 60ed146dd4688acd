using System;
using System.Linq;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Utils;
using LitJson;

namespace Assets.NetworkApi.Scripts.Api.Scripts
{
    /// <summary>
    /// LitJson importers and exporters the replies, events and params need: enums travel by name,
    /// durations as "90s", "5m" or "2h". Safe to call twice.
    /// </summary>
    public static class CustomImporters
    {
        /// <summary>
        /// Set on the first Init, so any later call returns at once and registers nothing twice.
        /// </summary>
        static bool isInit;

        public static void Init()
        {
            if (isInit)
                return;
            isInit = true;

            // RegisterEnum is private, so it is looked up with NonPublic | Static.
            // MakeGenericMethod then closes it over each enum type found by reflection in this
            // assembly.
            var register = typeof(CustomImporters).GetMethod("RegisterEnum", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            foreach (var type in typeof(CustomImporters).Assembly.GetTypes().Where(t => t.IsEnum && !t.IsGenericType))
                register.MakeGenericMethod(type).Invoke(null, null);

            JsonMapper.RegisterImporter<string, Duration>(value =>
            {
                TimeSpan? timeSpan = null;
                ParseDuration.Parse(ref timeSpan, value);
                // If ParseDuration leaves timeSpan null, the Duration is zero rather than an
                // error.
                return new Duration { timeSpan = timeSpan ?? TimeSpan.Zero };
            });
        }

        static void RegisterEnum<T>() where T : struct
        {
            // Enum.Parse ignores case here. A name that matches no member throws
            // ArgumentException.
            JsonMapper.RegisterImporter<string, T>(value => (T)Enum.Parse(typeof(T), value, true));
            JsonMapper.RegisterExporter<T>((value, writer) => writer.Write(value.ToString()));
        }
    }
}
