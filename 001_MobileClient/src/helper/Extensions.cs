/*
 * Extension helpers that parse strings or objects into integers and find a child by path. Parse
 * throws on null or non-numeric text, and the object overload parses the value's ToString.
 */
using System;
using UnityEngine;

namespace helper
{
    public static class Extensions
    {
        public static int toInt32(this string value)
        {
            return Int32.Parse(value);
        }
        public static uint toUInt32(this string value)
        {
            return UInt32.Parse(value);
        }

        public static int toInt32(this System.Object value)
        {
            return toInt32(value.ToString());
        } 
        public static T FindbyPathT<T>(this GameObject obj, string path) where T : Component
        {
            // FindChild returns null for a missing path, so every lookup helper here throws in
            // that case. GetComponent returns null when the child lacks the component.
            return obj.transform.FindChild(path).GetComponent<T>();
        }

        public static T FindbyPath<T>(this Transform obj, string path) where T : Component
        {
            return obj.FindChild(path).GetComponent<T>();
        }

        public static GameObject FindbyPath(this GameObject obj, string path)
        {
            return obj.transform.FindChild(path).gameObject;
        }

        public static GameObject FindbyPath(this Transform obj, string path)
        {
            return obj.FindChild(path).gameObject;
        }
    }
}
