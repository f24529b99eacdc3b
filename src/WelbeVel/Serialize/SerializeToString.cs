/*
 * Extension methods that convert objects to XML or JSON strings and back. The XML methods build an
 * XmlSerializer for the instance's runtime type or for the requested type, and they turn every
 * exception into an empty string or null. The JSON methods call Unity's JsonUtility directly and
 * add no handling of their own.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

namespace WelbeVel.Serialize
{
    public static class SerializeToString
    {
        public static string XmlSerializeToString(this object objectInstance)
        {
            try
            {
                // A null receiver throws at GetType inside the try, so it also yields an empty
                // string.
                var xmlSerializer = new XmlSerializer(objectInstance.GetType());
                var sb = new StringBuilder();

                using (TextWriter writer = new StringWriter(sb))
                {
                    xmlSerializer.Serialize(writer, objectInstance);
                }

                return sb.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }




        public static T XmlDeserializeFromString<T>(this string objectData)
        {
            // A failed parse returns null, which casts to null for reference types but throws for
            // value types.
            return (T) XmlDeserializeFromString(objectData, typeof(T));
        }




        public static object XmlDeserializeFromString(this string objectData, Type type)
        {
            try
            {
                var serializer = new XmlSerializer(type);
                object result;

                using (TextReader reader = new StringReader(objectData))
                {
                    result = serializer.Deserialize(reader);
                }

                return result;
            }
            catch
            {
                return null;
            }
        }






        public static string JsonSerializeToString(this object objectInstance)
        {
            return JsonUtility.ToJson(objectInstance);
        }




        public static object JsonDeserializeFromString(this string objectData, Type type)
        {
            return JsonUtility.FromJson(objectData, type);
        }




        public static T JsonDeserializeFromString<T>(this string objectData)
        {
            return JsonUtility.FromJson<T>(objectData);
        }
    }
}
