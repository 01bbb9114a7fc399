/*
 * Keeps named sets of transfer settings under a current-user registry key: each set is a subkey,
 * and the key's "current" value names the selected set. The constructor reopens the last selected
 * set. Until a set is selected, the getters return an empty string or false and the setters do
 * nothing. Selecting a set, through CurConfig or the constructor, opens or creates its subkey and
 * records it as current.
 */
using System;
using Microsoft.Win32;

namespace ImageFetch {
    class RegistryStore : IDisposable {
        RegistryKey rkUser = Registry.CurrentUser.CreateSubKey(@"Software\GarmeRel\ImageFetch");
        RegistryKey rkConfig = null;

        public RegistryStore() {
            string config = rkUser.GetValue("current")?.ToString();
            if (config != null) {
                SelectConfig(config);
            }
        }

        public string[] GetConfigNames() => rkUser.GetSubKeyNames();

        public string CurConfig {
            get => rkUser.GetValue("current")?.ToString();
            set => SelectConfig(value);
        }

        public void DeleteCurConfig() {
            if (rkConfig != null) {
                // rkConfig.Name is the full key path, so removing the parent's full name and one
                // backslash leaves only the set's name.
                string config = rkConfig.Name.Substring(rkUser.Name.Length + 1);
                rkConfig.DeleteValue("Extensions", false);
                rkConfig.DeleteValue("Sourcepath", false);
                rkConfig.DeleteValue("Destination", false);
                rkConfig.DeleteValue("DateFmt", false);
                rkConfig.Close();
                rkConfig.Dispose();
                rkConfig = null;

                rkUser.DeleteSubKey(config);
                rkUser.DeleteValue("current", false);
            }
        }

        /// <summary>
        /// CreateSubKey is used instead of OpenSubKey, so looking up an unknown name creates an
        /// empty setting with that name. The keys are left open: Mono's registry closes every open
        /// key of the same name when one is closed, which would close the store's own keys.
        /// </summary>
        public static string GetConfigSource(string configName) {
            RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"Software\GarmeRel\ImageFetch");
            RegistryKey rc = rk.CreateSubKey(configName);
            return rc?.GetValue("Sourcepath")?.ToString() ?? string.Empty;
        }

        public string Extensions {
            get => GetRegistryString("Extensions");
            set => SetRegistryString("Extensions", value);
        }

        public string Sourcepath {
            get => GetRegistryString("Sourcepath");
            set => SetRegistryString("Sourcepath", value);
        }

        public string Destinationpath {
            get => GetRegistryString("Destination");
            set => SetRegistryString("Destination", value);
        }

        public string DateFormat {
            get => GetRegistryString("DateFmt");
            set => SetRegistryString("DateFmt", value);
        }

        public string Undated {
            get => GetRegistryString("Undated");
            set => SetRegistryString("Undated", value);
        }

        public bool UseUndated {
            get => GetRegistryBool("UseUndated");
            set => SetRegistryBool("UseUndated", value);
        }

        public void Dispose() {
            rkUser.Dispose();
            rkConfig?.Dispose();
        }

        private void SelectConfig(string config) {
            // The previous set's key is closed before the new one is opened, so only one set key
            // is held at a time.
            rkConfig?.Close();

            rkConfig = rkUser.CreateSubKey(config);
            rkUser.SetValue("current", config);
        }

        private string GetRegistryString(string Name) => rkConfig?.GetValue(Name)?.ToString() ?? string.Empty;

        private void SetRegistryString(string Name, string value) => rkConfig?.SetValue(Name, value);

        /// <summary>
        /// A missing value reads as false. SetRegistryBool stores the bool as the text True or
        /// False, which Convert.ToBoolean reads back.
        /// </summary>
        private bool GetRegistryBool(string Name) => (rkConfig?.GetValue(Name) != null) && Convert.ToBoolean(rkConfig.GetValue(Name));

        private void SetRegistryBool(string Name, bool value) => rkConfig?.SetValue(Name, value);
    }
}
