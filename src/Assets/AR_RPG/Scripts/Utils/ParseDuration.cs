/*
 * Converts a duration string carrying a unit letter into a TimeSpan: the letter is removed and the
 * rest is parsed as an invariant-culture double, so "1.5h" gives 90 minutes and "30m" gives 30
 * minutes.
 */
using System;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Utils
{
    /// <summary>
    /// Класс для парсинга времени
    /// </summary>
    public class ParseDuration
    {
        public static bool Parse(ref TimeSpan? ts, string values)
        {
            // Units are checked in the order h, m, s, so a string containing more than one of
            // these letters takes the first matching branch.
            try
            {
                ///Парсим часы
                if (values.Contains("h") == true)
                {
                    values = values.Replace("h", string.Empty);
                    ts =TimeSpan.FromHours(double.Parse(values, System.Globalization.CultureInfo.InvariantCulture));
                }
                else if (values.Contains("m") == true)///Парсим минуты
                {
                    values = values.Replace("m", string.Empty);
                    ts = TimeSpan.FromMinutes(double.Parse(values, System.Globalization.CultureInfo.InvariantCulture));
                }
                else if (values.Contains("s") == true)///Парсим секунды
                {
                    values = values.Replace("s", string.Empty);
                    ts = TimeSpan.FromSeconds(double.Parse(values, System.Globalization.CultureInfo.InvariantCulture));
                }

                // Also returns true when no unit letter is present, leaving ts as it was.
                return true;
            }
            catch (Exception ex)
            {
                // Null input or an unparseable number ends here; ts is unchanged because it is
                // assigned only after a successful parse.
                Debug.LogException(ex);
            }

            return false;
        }
    }
}
