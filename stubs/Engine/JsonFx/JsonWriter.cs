// Stand-in for the JsonFx library (not served by any registry): JsonWriter.Serialize, handing on to System.Text.Json's writer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using JsonFx.Serialization;

namespace JsonFx.Json
{
    // Writes an object graph as JSON: dictionaries as objects, other collections as arrays, enums by
    // name, and any other object as an object of its public instance fields and readable properties.
    // A graph that refers back to itself, or nests deeper than MaxDepth, cannot be written.
    public class JsonWriter
    {
        private const int MaxDepth = 25;

        private readonly Utf8JsonWriter mWriter;
        private readonly List<object> mPath = new List<object>();

        private JsonWriter(Utf8JsonWriter writer)
        {
            mWriter = writer;
        }

        public static string Serialize(object value)
        {
            JsonWriterOptions options = new JsonWriterOptions();
            options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
                {
                    new JsonWriter(writer).Write(value);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private void Write(object value)
        {
            if (value == null || value is DBNull)
            {
                mWriter.WriteNullValue();
                return;
            }
            Type type = value.GetType();
            if (value is string || value is char || value is Guid || value is Uri)
            {
                mWriter.WriteStringValue(Convert.ToString(value, CultureInfo.InvariantCulture));
                return;
            }
            if (value is bool)
            {
                mWriter.WriteBooleanValue((bool)value);
                return;
            }
            if (type.IsEnum)
            {
                mWriter.WriteStringValue(value.ToString());
                return;
            }
            if (value is DateTime)
            {
                mWriter.WriteStringValue((DateTime)value);
                return;
            }
            if (type.IsPrimitive || value is decimal)
            {
                if (value is float || value is double)
                {
                    double d = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    if (double.IsNaN(d) || double.IsInfinity(d))
                    {
                        mWriter.WriteNullValue();
                        return;
                    }
                }
                mWriter.WriteRawValue(Convert.ToString(value, CultureInfo.InvariantCulture));
                return;
            }

            if (mPath.Count >= MaxDepth)
                throw new SerializationException("The object graph nests deeper than " + MaxDepth + " at " + type.FullName);
            if (!type.IsValueType && mPath.Exists(o => ReferenceEquals(o, value)))
                throw new SerializationException("Cycle in the object graph at " + type.FullName);
            mPath.Add(value);
            try
            {
                IDictionary dict = value as IDictionary;
                IEnumerable list = value as IEnumerable;
                if (dict != null)
                {
                    mWriter.WriteStartObject();
                    foreach (DictionaryEntry entry in dict)
                    {
                        mWriter.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                        Write(entry.Value);
                    }
                    mWriter.WriteEndObject();
                }
                else if (list != null)
                {
                    mWriter.WriteStartArray();
                    foreach (object item in list)
                        Write(item);
                    mWriter.WriteEndArray();
                }
                else
                {
                    WriteMembers(value, type);
                }
            }
            finally
            {
                mPath.RemoveAt(mPath.Count - 1);
            }
        }

        private void WriteMembers(object value, Type type)
        {
            mWriter.WriteStartObject();
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                mWriter.WritePropertyName(field.Name);
                Write(field.GetValue(value));
            }
            foreach (PropertyInfo prop in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!prop.CanRead || prop.GetIndexParameters().Length > 0 || prop.GetGetMethod() == null)
                    continue;
                mWriter.WritePropertyName(prop.Name);
                Write(prop.GetValue(value, null));
            }
            mWriter.WriteEndObject();
        }
    }
}
