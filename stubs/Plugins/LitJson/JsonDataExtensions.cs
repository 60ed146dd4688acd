// Members the LitJson package (0.19.0) lacks that the code calls: JsonData.GetString() (the package has it
// only as an explicit IJsonWrapper member), GetNatural(), GetArray(), and the JsonIgnore attribute.
using System;
using System.Collections.Generic;

namespace LitJson
{
    public static class JsonDataExtensions
    {
        /// <summary>The string held; throws InvalidOperationException for any other kind of value.</summary>
        public static string GetString(this JsonData data) { return ((IJsonWrapper)data).GetString(); }

        /// <summary>The whole number held (int or long); throws InvalidOperationException otherwise.</summary>
        public static long GetNatural(this JsonData data)
        {
            if (data.IsInt) return (int)data;
            if (data.IsLong) return (long)data;
            throw new InvalidOperationException("JsonData instance doesn't hold a natural number");
        }

        /// <summary>The elements of an array; throws InvalidOperationException for anything else.</summary>
        public static IList<JsonData> GetArray(this JsonData data)
        {
            if (!data.IsArray) throw new InvalidOperationException("JsonData instance doesn't hold an array");
            var list = new List<JsonData>(data.Count);
            for (int i = 0; i < data.Count; i++) list.Add(data[i]);
            return list;
        }
    }

    /// <summary>Marks a client-side field. The package's JsonMapper reads no attributes, so it does not skip it.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class JsonIgnoreAttribute : Attribute { }
}
