using System;
using System.Configuration;
using System.IO;

namespace Torvoza.Kingshop.Commons
{
    /// <summary>
    /// Which program writes the log.
    /// </summary>
    public enum LogIdentityEnums
    {
        WindowsMainProgram
    }

    public static class GlobalStaticVariable
    {
        public static LogIdentityEnums LogIdentity;

        /// <summary>
        /// The program's own name, used for the single-instance mutex.
        /// </summary>
        public static readonly string ProcessName = typeof(GlobalStaticVariable).Assembly.GetName().Name;

        /// <summary>
        /// The program's folder, ending with a directory separator.
        /// </summary>
        public static readonly string RootPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
    }

    public static class CustomConvert
    {
        public static bool ToBool(string value, bool defaultValue)
        {
            bool result;
            return bool.TryParse(value, out result) ? result : defaultValue;
        }
    }

    /// <summary>
    /// This program's configuration (KingshopAutoSync.exe.config) and that of other programs.
    /// </summary>
    public static class Common
    {
        public static string GetSettingsValue(string key, string defaultValue)
        {
            return ConfigurationManager.AppSettings[key] ?? defaultValue;
        }

        /// <summary>
        /// Reads the file on every call, so a connection just set is seen at once; empty when
        /// there is none.
        /// </summary>
        public static string GetConnectionByName(string name)
        {
            ConnectionStringSettings connection = OpenConfiguration(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile).ConnectionStrings.ConnectionStrings[name];
            return connection == null ? "" : connection.ConnectionString;
        }

        public static void SetConnectionByName(string name, string value)
        {
            SaveConnection(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, name, value);
        }

        /// <summary>
        /// Writes into the configuration of the program at exePath, which need not exist.
        /// </summary>
        public static void SetConnectionByName(string name, string value, string exePath)
        {
            SaveConnection(exePath + ".config", name, value);
        }

        private static void SaveConnection(string configFile, string name, string value)
        {
            Configuration config = OpenConfiguration(configFile);
            ConnectionStringSettingsCollection connections = config.ConnectionStrings.ConnectionStrings;
            if (connections[name] == null)
            {
                connections.Add(new ConnectionStringSettings(name, value));
            }
            else
            {
                connections[name].ConnectionString = value;
            }
            config.Save();
        }

        private static Configuration OpenConfiguration(string configFile)
        {
            return ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = configFile }, ConfigurationUserLevel.None);
        }
    }
}
