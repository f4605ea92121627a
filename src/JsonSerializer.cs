using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace Framework.Web.Types
{
    /// <summary>
    /// Provides static methods for performing the following tasks:
    /// 1. Serializing an object to a json formatted string
    /// 2. Deserializing json formatted data to its object type.
    /// </summary>
    public static class JsonSerializer
    {
        /// <summary>
        /// Gets or sets the default serializer settings used by this instance.
        /// </summary>
        /// <value>The default serializer settings used by this instance.</value>
        [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible")]
        public static JsonSerializerSettings DefaultSerializerSettings =
            new JsonSerializerSettings
            {
                Culture = CultureInfo.InvariantCulture,
                DateParseHandling = DateParseHandling.DateTime,
                DateFormatHandling = DateFormatHandling.IsoDateFormat,
                DateTimeZoneHandling = DateTimeZoneHandling.Utc,
                DefaultValueHandling = DefaultValueHandling.Include,
                FloatFormatHandling = FloatFormatHandling.DefaultValue,
                Formatting = Formatting.None,
                MaxDepth = 50,
                MissingMemberHandling = MissingMemberHandling.Ignore,
                NullValueHandling = NullValueHandling.Ignore
            };

        /// <summary>
        /// Deserializes json formatted data &lt;cref&gt;T&gt;
        /// </summary>
        /// <typeparam name="T">The type to deserializes the data into</typeparam>
        /// <param name="data">The data.</param>
        /// <returns>The deserialized data as type &lt;cref&gt;T&gt;</returns>
        public static T Deserialize<T>(string data)
        {
            // Uses the shared public DefaultSerializerSettings, so any change made to that field
            // affects every call that does not pass its own settings.
            return Deserialize<T>(data, DefaultSerializerSettings);
        }

        /// <summary>
        /// Deserializes json formatted data &lt;cref&gt;T&gt; and sanitizes the data before deserializing.
        /// </summary>
        /// <typeparam name="T">The type to deserializes the data into</typeparam>
        /// <param name="data">The data.</param>
        /// <param name="sanitize">if set to <c>true</c> sanitizes the serialized data <c>Json</c>.</param>
        /// <returns>The deserialized data as type &lt;cref&gt;T&gt;</returns>
        public static T Deserialize<T>(string data, bool sanitize)
        {
            return Deserialize<T>(data, sanitize, DefaultSerializerSettings);
        }

        /// <summary>
        /// Deserializes <c>json</c> formatted data &lt;cref&gt;T&gt; using the specified <c>serializer settings</c>.
        /// </summary>
        /// <typeparam name="T">The type to deserializes the data into</typeparam>
        /// <param name="data">The data.</param>
        /// <param name="settings">The serializer settings to use.</param>
        /// <returns>The deserialized data as type &lt;cref&gt;T&gt;</returns>
        public static T Deserialize<T>(string data, JsonSerializerSettings settings)
        {
            return Deserialize<T>(data, false, settings);
        }

        /// <summary>
        /// Deserializes <c>json</c> formatted data &lt;cref&gt;T&gt; and sanitizes the data before deserializing using the specified
        /// the <c>serializer settings</c>
        /// </summary>
        /// <typeparam name="T">The type to deserializes the data into</typeparam>
        /// <param name="data">The data.</param>
        /// <param name="sanitize">if set to <c>true</c> sanitizes the serialized data <c>Json</c>.</param>
        /// <param name="settings">The serializer settings to use.</param>
        /// <returns>The deserialized data as type &lt;cref&gt;T&gt;</returns>
        public static T Deserialize<T>(string data, bool sanitize, JsonSerializerSettings settings)
        {
            // Sanitizing runs on the raw JSON text before parsing, so the inserted spaces end up
            // inside the string values. For example, "<b>" in a value is read back as "< b>".
            if(sanitize)
            {
                data = SanitizeAntiXss(data);
            }

            // With the default settings, unknown members are ignored and date strings are parsed
            // as DateTime values adjusted to UTC.
            return JsonConvert.DeserializeObject<T>(data, settings);
        }

        /// <summary>
        /// Serializes the specified object data to json format.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>The serialized data as a string in json format.</returns>
        public static string Serialize(object data)
        {
            return Serialize(data, false);
        }

        /// <summary>
        /// Serializes the specified object data to <c>json</c> format.
        /// Optionally sanitizes characters in the serialized object data to prevent various XSS (injection) attacks.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="sanitize">if set to <c>true</c> sanitizes any offending characters in the serialized data </param>
        /// <returns>
        /// The serialized data as a string in json format.
        /// </returns>
        public static string Serialize(object data, bool sanitize)
        {
            return Serialize(data, sanitize, DefaultSerializerSettings);
        }

        /// <summary>
        /// Serializes the specified object data to <c>json</c> format using the specified serializer settings.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="settings">The serializer settings to use.</param>
        /// <returns>The serialized data as a string in json format.</returns>
        public static string Serialize(object data, JsonSerializerSettings settings)
        {
            return Serialize(data, false, settings);
        }

        /// <summary>
        /// Serializes the specified object data to <c>json</c> format using the specified serializer settings.
        /// Optionally sanitizes the serialized object data to prevent various XSS (injection) attacks.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="sanitize">if set to <c>true</c> sanitizes any offending characters in the serialized data</param>
        /// <param name="settings">The serializer settings to use.</param>
        /// <returns>The serialized data as a string in json format.</returns>
        public static string Serialize(object data, bool sanitize, JsonSerializerSettings settings)
        {
            // The object is serialized first and sanitizing runs on the finished text, so string
            // values are altered as well as the structure.
            string results = JsonConvert.SerializeObject(data, settings);
            if (sanitize)
            {
                results = SanitizeAntiXss(results);
            }

            return results;
        }

        /// <summary>
        /// Sanitizes input data to prevent XSS (injection) attacks by inserting whitespace between potentially evil character sequences.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>
        /// A sanitized data string
        /// </returns>
        public static string SanitizeAntiXss(string data)
        {
            // Null returns null and empty returns empty, with no regex work.
            if (string.IsNullOrEmpty(data))
            {
                return data;
            }

            try
            {
                // Every match is exactly two characters: "<" followed by a non-whitespace
                // character, or "&#". A space goes between them, so "<script>" becomes "< script>"
                // and "&#60;" becomes "& #60;". The 10-second timeout bounds the work on very
                // large input.
                return Regex.Replace(data, @"(<[\S]|&#)",
                    m => $"{m.Value[0]} {m.Value[1]}", RegexOptions.None, TimeSpan.FromSeconds(10));
            }
            catch (RegexMatchTimeoutException)
            {
                // A timeout yields an empty string, not the unsanitized input, so the caller
                // receives no data.
                return string.Empty;
            }            
        }
    }
}
