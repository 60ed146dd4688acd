/*
 * Reflection and serialization helpers for copying object state. DeepCopy round-trips a value
 * through BinaryFormatter in memory. The two extension methods copy public fields and properties
 * from a source to same-named members on any destination type; one copies everything and the other
 * skips null values.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Reflection;

namespace Assets.AR_RPG.Scripts.Utils
{
    public static class ClassUtils
    {
        /// <summary>
        /// для дженериков
        /// </summary>
        static public T DeepCopy<T>(T other)
        {
            using (var ms = new MemoryStream())
            {
                var formatter = new BinaryFormatter();
                // Every object in the graph must be serializable, or Serialize throws.
                formatter.Serialize(ms, other);
                ms.Position = 0;
                return (T)formatter.Deserialize(ms);
            }
        }

        static public void DuckCopyShallow(this object dst, object src)
        {
            var srct = src.GetType();
            var dstt = dst.GetType();


            // Members are matched by name only, so a type mismatch makes SetValue throw, as does a
            // destination property without a setter.
            foreach (var field in srct.GetFields())
            {
                var dstfield = dstt.GetField(field.Name);
                if (dstfield == null) continue;
                dstfield.SetValue(dst, field.GetValue(src));
            }

            foreach (var property in srct.GetProperties())
            {
    
                var dstproperty = dstt.GetProperty(property.Name);
                if (dstproperty == null) continue;
                dstproperty.SetValue(dst, property.GetValue(src, null), null);
            }

        }

        static public void UpdateFieldsIfNotNull(this object dst, object src)
        {
            var srct = src.GetType();
            var dstt = dst.GetType();


            foreach (var field in srct.GetFields())
            {
                var dstfield = dstt.GetField(field.Name);
                if (dstfield == null) continue;
                var value = field.GetValue(src);
                // Null source values leave the destination untouched; value-type members are
                // boxed, never null, so they are always copied.
                if (value == null) continue;
                dstfield.SetValue(dst, value);
            }

            foreach (var property in srct.GetProperties())
            {

                var dstproperty = dstt.GetProperty(property.Name);
                if (dstproperty == null) continue;
                var value = property.GetValue(src, null);
                if (value == null) continue;
                dstproperty.SetValue(dst, property.GetValue(src, null), null);
            }

        }



    }
}
