/*
 * Builds readable durations from a TimeSpan, putting the localized unit label from TimeStr after
 * each number. The variants differ in which units appear: all four, no seconds, no days,
 * everything from the largest non-zero unit down, or only that largest unit.
 */
using System;

using Assets.AR_RPG.Scripts.Localization;

namespace Assets.AR_RPG.Scripts.Utils
{
    public class TimeSpanToStringFormater
    {
        public static string TimeStr(string timeForm)
        {
            return Localization.Localization.GetFormats(timeForm);
        }

        /// <summary>
        /// Uses component values, not totals. A 26-hour span shows as 1 day 2 hours, since Hours
        /// runs from 0 to 23.
        /// </summary>
        public static string Format(System.TimeSpan ts)
        {
            return string.Format("{0} "+ TimeStr("days") +" {1} "+ TimeStr("hours") + " {2} " + TimeStr("minutes") + " {3} " + TimeStr("seconds"), ts.Days, ts.Hours, ts.Minutes, ts.Seconds); 
        }

        public static string FormatWithoutSeconds(System.TimeSpan ts)
        {
            return string.Format("{0} " + TimeStr("days") + " {1} " + TimeStr("hours") + " {2} " + TimeStr("minutes"), ts.Days, ts.Hours, ts.Minutes);
        }

        public static string FormatWithoutDays(System.TimeSpan ts)
        {
            return string.Format("{0} " + TimeStr("hours") + " {1} " + TimeStr("minutes") + " {2} " + TimeStr("seconds"), ts.Hours, ts.Minutes, ts.Seconds);
        }

        /// <summary>
        /// Starts at the first non-zero unit and prints every smaller one, zeros included. For
        /// example, 2 h 0 m 5 s gives "2 hours 0 minutes 5 seconds" with localized labels. A zero
        /// or negative span gives an empty string.
        /// </summary>
        public static string FormatForZero(System.TimeSpan ts)
        {
            if (ts.Days > 0)
            {
                return string.Format("{0} " + TimeStr("days") + " {1} " + TimeStr("hours") + " {2} " + TimeStr("minutes") + " {3} " + TimeStr("seconds"), ts.Days, ts.Hours, ts.Minutes, ts.Seconds);
            }
            else if (ts.Hours > 0)
            {
                return string.Format("{0} " + TimeStr("hours") + " {1} " + TimeStr("minutes") + " {2} " + TimeStr("seconds"), ts.Hours, ts.Minutes, ts.Seconds);
            }
            else if (ts.Minutes > 0)
            {
                return string.Format("{0} " + TimeStr("minutes") + " {1} " + TimeStr("seconds"), ts.Minutes, ts.Seconds);
            }
            else if (ts.Seconds > 0)
            {
                return string.Format("{0} " + TimeStr("seconds"), ts.Seconds);
            }

            return string.Empty;
        }

        /// <summary>
        /// Shows only the largest non-zero unit, so 1 day 5 hours gives 1 followed by the days
        /// label. Zero or negative spans give an empty string.
        /// </summary>
        public static string FormatOnlyMoreZero(System.TimeSpan ts)
        {
            System.Text.StringBuilder text = new System.Text.StringBuilder();

            if (ts.Days > 0)
            {
                text.Append(ts.Days + " " + TimeStr("days"));
            }
            else if (ts.Hours > 0)
            {
                text.Append(ts.Hours + " " + TimeStr("hours"));
            }
            else if (ts.Minutes > 0)
            {
                text.Append(ts.Minutes + " " + TimeStr("minutes"));
            }
            else if (ts.Seconds > 0)
            {
                text.Append(ts.Seconds + "  " + TimeStr("seconds"));
            }

            return text.ToString();
        }
    }
}
