/*
 * Selects the quality level for a game mode by name. The first level whose name contains
 * "Labyrinth" or "Map", matched case-sensitively, becomes current.
 */
using Newtonsoft.Json.Utilities;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Utils
{
    public class SwitchQualitySettings
    {
        public static void SwitchToLabyrinth()
        {
            SwitchByName("Labyrinth");
        }

        public static void SwitchToMap()
        {
            SwitchByName("Map");
        }

        static void SwitchByName(string name)
        {
            int index = CollectionUtils.IndexOf(QualitySettings.names, x => x.Contains(name));
            QualitySettings.SetQualityLevel(index);
        }
    }
}
