// Stand-in for the MTP device library: one file of a device folder.
using System;
using System.IO;

namespace MediaDevices {
    public class MediaFileInfo {
        private readonly MediaDevice device;
        private readonly string path;

        internal MediaFileInfo(MediaDevice device, string path) {
            this.device = device;
            this.path = path;
        }

        public string Name => Path.GetFileName(path);

        /// <summary>
        /// Many cameras report no creation time over MTP, so the stand-in reports none either.
        /// </summary>
        public DateTime? CreationTime => null;

        public Stream OpenRead() {
            device.CheckConnected();
            return File.OpenRead(path);
        }
    }
}
