// Stand-in for the JsonFx library (not served by any registry): the error JsonWriter raises for a graph it cannot write.
using System;

namespace JsonFx.Serialization
{
    public class SerializationException : Exception
    {
        public SerializationException(string message) : base(message)
        {
        }
    }
}
