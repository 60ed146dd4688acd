using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace Assets.NetworkApi.Scripts.Api.Scripts
{
    public static class ParamHelper
    {
        /// <summary>
        /// A field's value as query-string text: null gives "", an array gives
        /// "name[]=v1&amp;name[]=v2" (as "[v1, v2]" when field is null, for the debug dump),
        /// anything else its invariant text, with bools as "true"/"false". A field marked
        /// QuotationField gets each value in double quotes, one marked EscapeURLString each value
        /// URL-escaped (after quoting).
        /// </summary>
        public static string GetStringsFieldsFromObject(object value, FieldInfo field)
        {
            if (value == null)
                return string.Empty;

            bool isQuotation = field != null && field.IsDefined(typeof(QuotationField), true);
            bool isEscape = field != null && field.IsDefined(typeof(EscapeURLString), true);

            var array = value as Array;
            if (array == null)
                return FormatValue(value, isQuotation, isEscape);

            string str = string.Empty;
            int i = 0;
            foreach (var item in array)
            {
                string itemString = FormatValue(item, isQuotation, isEscape);
                if (field != null)
                    str += (i == 0 ? string.Empty : "&") + field.Name + "[]=" + itemString;
                else
                    str += (i == 0 ? string.Empty : ", ") + itemString;
                i++;
            }

            return field != null ? str : "[" + str + "]";
        }

        private static string FormatValue(object value, bool isQuotation, bool isEscape)
        {
            string str;
            if (value == null)
                str = string.Empty;
            else if (value is bool)
                str = (bool)value ? "true" : "false";
            else if (value is IFormattable)
                str = ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            else
                str = value.ToString();

            if (isQuotation)
                str = "\"" + str + "\"";
            if (isEscape)
                str = WWW.EscapeURL(str);
            return str;
        }
    }

    class CustomAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    class QuotationField : CustomAttribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    class SkipeIfEmptyField : CustomAttribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    class EscapeURLString : CustomAttribute
    {
    }

    /// <summary>
    /// Marks a class whose fields the debug dump prints nested, not as one value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    class PrintedClass : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    class FieldNotEmpty : Attribute
    {

    }
}
