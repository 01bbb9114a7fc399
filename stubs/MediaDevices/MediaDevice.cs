// Stand-in for the MTP device library: each sub-folder of the folder named by MEDIADEVICES_ROOT
// is one connected device, and what that sub-folder holds is the device's storage.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MediaDevices {
    public class MediaDevice {
        private readonly string folder;

        private MediaDevice(string folder) {
            this.folder = folder;
            FriendlyName = Path.GetFileName(folder);
        }

        /// <summary>
        /// No MEDIADEVICES_ROOT means no devices.
        /// </summary>
        public static IEnumerable<MediaDevice> GetDevices() {
            string root = Environment.GetEnvironmentVariable("MEDIADEVICES_ROOT");
            return string.IsNullOrEmpty(root)
                ? Enumerable.Empty<MediaDevice>()
                : Directory.GetDirectories(root).OrderBy(d => d).Select(d => new MediaDevice(d)).ToList();
        }

        public string FriendlyName { get; }

        public string Manufacturer => "Stand-in";

        public string Description => "MTP folder";

        public bool IsConnected { get; private set; }

        public void Connect() => IsConnected = true;

        public void Disconnect() => IsConnected = false;

        public MediaDirectoryInfo GetRootDirectory() {
            CheckConnected();
            return new MediaDirectoryInfo(this, folder, @"\");
        }

        /// <summary>
        /// A real device refuses every read while it is not connected.
        /// </summary>
        internal void CheckConnected() {
            if (!IsConnected) {
                throw new InvalidOperationException($"{FriendlyName} is not connected.");
            }
        }
    }
}
