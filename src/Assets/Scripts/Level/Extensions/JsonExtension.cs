/*
 * Reads typed values out of a dictionary produced by JSON parsing, keyed by property name. Each
 * loader uses the stored value when the key exists and the default otherwise. For float, int and
 * bool, a missing key with no default is an error, while strings fall back to an empty string.
 * Every failure, whether a missing key, a null value or text that won't parse, surfaces as a plain
 * Exception whose message is the property name, and the original exception is dropped.
 */
namespace Assets.Scripts.Level.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    public static class JsonExtension
    {
        public static float LoadFloatProp(this Dictionary<string, object> savedProps, string propName, float? defaultValue = null)
        {
            float result;

            try
            {
                object value;

                if (savedProps.TryGetValue(propName, out value))
                {
                    // Parsing the invariant text lets both numbers and numeric strings load, e.g. 2.5
                    // or "2.5", whatever the device's culture.
                    result = float.Parse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                }
                else
                {
                    // No default means the property is required; this throw is caught below and
                    // rethrown with the same message.
                    if (!defaultValue.HasValue)
                    {
                        throw new Exception(propName);
                    }
                    result = defaultValue.Value;
                }
            }
            catch (Exception)
            {
                throw new Exception(propName);
            }

            return result;
        }

        public static int LoadIntProp(this Dictionary<string, object> savedProps, string propName, int? defaultValue = null)
        {
            int result;

            try
            {
                object value;

                if (savedProps.TryGetValue(propName, out value))
                {
                    // Parses the value's text, so both a JSON number and the string "3" written by
                    // GameLevel.Save give 3, while "2.5" fails and throws.
                    result = int.Parse(value.ToString());
                }
                else
                {
                    if (!defaultValue.HasValue)
                    {
                        throw new Exception(propName);
                    }
                    result = defaultValue.Value;
                }
            }
            catch (Exception)
            {
                throw new Exception(propName);
            }

            return result;
        }

        public static bool LoadBoolProp(this Dictionary<string, object> savedProps, string propName, bool? defaultValue = null)
        {
            bool result;

            try
            {
                object value;

                if (savedProps.TryGetValue(propName, out value))
                {
                    // bool.Parse ignores case, so a JSON true (whose text is "True") and the
                    // string "true" both load.
                    result = bool.Parse(value.ToString());
                }
                else
                {
                    if (!defaultValue.HasValue)
                    {
                        throw new Exception(propName);
                    }
                    result = defaultValue.Value;
                }
            }
            catch (Exception)
            {
                throw new Exception(propName);
            }

            return result;
        }

        public static string LoadStringProp(this Dictionary<string, object> savedProps, string propName, string defaultValue = null)
        {
            string result;

            try
            {
                object value;

                if (savedProps.TryGetValue(propName, out value))
                {
                    // A key present with a null value fails on ToString and is reported like any
                    // other failure.
                    result = value.ToString();
                }
                else
                {
                    // A missing string is never an error here; it becomes the default or an empty
                    // string.
                    result = defaultValue ?? String.Empty;
                }
            }
            catch (Exception)
            {
                throw new Exception(propName);
            }

            return result;
        }
    }
}
