// Stand-in for Plugin.Settings: a key-value store written through to a JSON file under the local application data folder.
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new JsonFileSettings();
    }

    internal class JsonFileSettings : ISettings
    {
        static readonly object gate = new object();

        // Resolved on every call, so a process that changes XDG_DATA_HOME sees its own file.
        static string FilePath => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            "Plugin.Settings", "settings.json");

        static JObject Load(string path)
        {
            if (!File.Exists(path))
                return new JObject();
            // Strings stay strings: a stored date text is not turned into a DateTime.
            using (var reader = new JsonTextReader(new StreamReader(path)) { DateParseHandling = DateParseHandling.None })
                return JObject.Load(reader);
        }

        T Get<T>(string key, T defaultValue)
        {
            lock (gate)
            {
                var token = Load(FilePath)[key];
                if (token == null || token.Type == JTokenType.Null)
                    return defaultValue;
                // A double stored under a key read through the int overload converts instead of failing.
                return (T)Convert.ChangeType(((JValue)token).Value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        bool Set(string key, JToken value)
        {
            lock (gate)
            {
                var path = FilePath;
                var values = Load(path);
                values[key] = value;
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, values.ToString());
                return true;
            }
        }

        public int GetValueOrDefault(string key, int defaultValue) => Get(key, defaultValue);
        public bool GetValueOrDefault(string key, bool defaultValue) => Get(key, defaultValue);
        public string GetValueOrDefault(string key, string defaultValue) => Get(key, defaultValue);
        public double GetValueOrDefault(string key, double defaultValue) => Get(key, defaultValue);

        public bool AddOrUpdateValue(string key, int value) => Set(key, value);
        public bool AddOrUpdateValue(string key, bool value) => Set(key, value);
        public bool AddOrUpdateValue(string key, string value) => Set(key, value);
        public bool AddOrUpdateValue(string key, double value) => Set(key, value);
    }
}
