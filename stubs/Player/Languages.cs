// The host's part: loads the English language source (Localization/English.json) into I2, as the
// player would load the project's language asset.
using System.Collections.Generic;
using System.IO;
using I2.Loc;
using Newtonsoft.Json;

namespace Player
{
    public static partial class Boot
    {
        static void RegisterLanguages()
        {
            var path = Path.Combine(System.AppContext.BaseDirectory, "Localization", "English.json");
            var terms = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path));
            terms.Remove("//");
            LocalizationManager.AddSource("English", terms);
        }
    }
}
