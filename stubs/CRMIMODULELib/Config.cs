// Stand-in for the product's COM configuration module (CRMIMODULELib), which this repository
// doesn't hold: options, stored credentials and update settings, kept as key=value lines in one
// file, config.ini, in the working directory. A missing file or key reads as empty (0 for a number).
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CRMIMODULELib
{
    internal static class ConfigFile
    {
        private const string FileName = "config.ini";

        public static Dictionary<string, string> Read()
        {
            Dictionary<string, string> entries = new Dictionary<string, string>();

            if (File.Exists(FileName))
            {
                foreach (string line in File.ReadAllLines(FileName))
                {
                    int separator = line.IndexOf('=');
                    if (0 < separator)
                    {
                        entries[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
                    }
                }
            }

            return entries;
        }

        public static void Write(Dictionary<string, string> entries)
        {
            File.WriteAllLines(FileName, entries.Select(entry => entry.Key + "=" + entry.Value));
        }
    }

    public interface OptionConfig
    {
        void ConnectToSnapshot(string snapshot);
        void GetString(string name, out string value);
        void DisconnectSnapshot();
    }

    public class OptionConfigClass : OptionConfig
    {
        private Dictionary<string, string> m_entries = new Dictionary<string, string>();

        public void ConnectToSnapshot(string snapshot)
        {
            m_entries = ConfigFile.Read();
        }

        public void GetString(string name, out string value)
        {
            if (!m_entries.TryGetValue(name, out value))
            {
                value = "";
            }
        }

        public void DisconnectSnapshot()
        {
            m_entries = new Dictionary<string, string>();
        }
    }

    // The stored credentials of a key are its entries <key>.LogonType and <key>.Password.
    public interface PasswordStorageConfig
    {
        int LogonType { set; }
        void Connect(string key);
        void Modify(string oldPassword, string newPassword);
        void SaveUpdates(string key);
    }

    public class PasswordStorageConfigClass : PasswordStorageConfig
    {
        private readonly Dictionary<string, string> m_changes = new Dictionary<string, string>();

        public int LogonType
        {
            set
            {
                m_changes["LogonType"] = value.ToString();
            }
        }

        public void Connect(string key)
        {
            m_changes.Clear();
        }

        public void Modify(string oldPassword, string newPassword)
        {
            m_changes["Password"] = newPassword;
        }

        public void SaveUpdates(string key)
        {
            Dictionary<string, string> entries = ConfigFile.Read();

            foreach (KeyValuePair<string, string> change in m_changes)
            {
                entries[key + "." + change.Key] = change.Value;
            }

            ConfigFile.Write(entries);
        }
    }

    public interface UpdatesConfig
    {
        int CheckForUpdatesAtStartup { get; }
    }

    public class UpdatesConfigClass : UpdatesConfig
    {
        public int CheckForUpdatesAtStartup
        {
            get
            {
                string value;
                int number;
                ConfigFile.Read().TryGetValue("CheckForUpdatesAtStartup", out value);
                int.TryParse(value, out number);
                return number;
            }
        }
    }
}
