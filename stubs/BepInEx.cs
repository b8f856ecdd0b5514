// Stand-in for the BepInEx mod loader: the plug-in base, its settings and log.
using System.Globalization;
using UnityEngine;

namespace BepInEx
{
    public class BepInPlugin : Attribute
    {
        /// <summary>
        /// Version is accepted but not kept, unlike BepInEx, whose attribute exposes it as a
        /// property.
        /// </summary>
        public BepInPlugin(string GUID, string Name, string Version) => (this.GUID, this.Name) = (GUID, Name);

        public string GUID { get; }
        public string Name { get; }
    }

    public class BaseUnityPlugin : MonoBehaviour
    {
        protected BaseUnityPlugin()
        {
            var info = (BepInPlugin)Attribute.GetCustomAttribute(GetType(), typeof(BepInPlugin));
            Config = new Configuration.ConfigFile($"BepInEx/config/{info.GUID}.cfg");
            Logger = new Logging.ManualLogSource(info.Name);
        }

        public Configuration.ConfigFile Config { get; }
        protected Logging.ManualLogSource Logger { get; }
    }
}

namespace BepInEx.Configuration
{
    public class ConfigFile(string path)
    {
        /// <summary>
        /// This stub rereads the file on every call and never writes it, unlike BepInEx, which
        /// saves new entries to the file.
        /// </summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            string current = null;
            foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : [])
            {
                if (line.StartsWith("["))
                    current = line.Trim().Trim('[', ']');
                else if (current == section && line.Split('=') is [var name, var value] && name.Trim() == key)
                    defaultValue = (T)Convert.ChangeType(value.Trim(), typeof(T), CultureInfo.InvariantCulture);
            }
            return new ConfigEntry<T> { Value = defaultValue };
        }
    }

    public class ConfigEntry<T> { public T Value { get; set; } }
}

namespace BepInEx.Logging
{
    public class ManualLogSource(string sourceName)
    {
        public void LogInfo(object data) => Console.WriteLine($"[Info: {sourceName}] {data}");
    }
}
