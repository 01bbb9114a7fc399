// Stand-in for the MTP device library: one directory of a device folder, named by its path from
// the device's root with backslashes ("\" for the root, "\DCIM\100CANON" below it).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace MediaDevices {
    public class MediaDirectoryInfo {
        private readonly MediaDevice device;
        private readonly string folder;

        internal MediaDirectoryInfo(MediaDevice device, string folder, string fullName) {
            this.device = device;
            this.folder = folder;
            FullName = fullName;
        }

        public string Name => Path.GetFileName(folder);

        public string FullName { get; }

        public IEnumerable<MediaDirectoryInfo> EnumerateDirectories() {
            device.CheckConnected();
            return Directory.GetDirectories(folder)
                .OrderBy(d => d, StringComparer.OrdinalIgnoreCase)
                .Select(d => new MediaDirectoryInfo(device, d, FullName.TrimEnd('\\') + @"\" + Path.GetFileName(d)));
        }

        public IEnumerable<MediaFileInfo> EnumerateFiles() => EnumerateFiles("*", SearchOption.TopDirectoryOnly);

        /// <summary>
        /// '*' and '?' match without regard to case, as on the device.
        /// </summary>
        public IEnumerable<MediaFileInfo> EnumerateFiles(string searchPattern, SearchOption searchOption) {
            device.CheckConnected();
            Regex pattern = new Regex("^" + Regex.Escape(searchPattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$",
                                      RegexOptions.IgnoreCase);
            return Directory.GetFiles(folder, "*", searchOption)
                .Where(f => pattern.IsMatch(Path.GetFileName(f)))
                .OrderBy(f => f, StringComparer.OrdinalIgnoreCase)
                .Select(f => new MediaFileInfo(device, f));
        }
    }
}
