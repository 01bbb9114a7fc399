using MediaDevices;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace ImageFetch.Tests {
    /// <summary>
    /// Makes one stand-in device, "Camera", with DCIM\100CANON holding a dated and an undated
    /// JPEG and a text file, and MISC empty.
    /// </summary>
    static class TestDevice {
        public static MediaTreeTag Make() {
            string root = NewFolder();
            string folder = Path.Combine(root, "Camera", "DCIM", "100CANON");
            Directory.CreateDirectory(folder);
            Directory.CreateDirectory(Path.Combine(root, "Camera", "MISC"));
            File.Copy(Image("dated.jpg"), Path.Combine(folder, "IMG_0001.JPG"));
            File.Copy(Image("undated.jpg"), Path.Combine(folder, "IMG_0002.jpg"));
            File.WriteAllText(Path.Combine(folder, "NOTES.TXT"), "not a picture");

            Environment.SetEnvironmentVariable("MEDIADEVICES_ROOT", root);
            return new MediaTreeTag(MediaDevice.GetDevices().Single());
        }

        public static string NewFolder() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        /// <summary>
        /// Mono's registry must be the tests' own (test.runsettings sets HOME).
        /// </summary>
        public static void AssertOwnRegistry() => Assert.Equal("/tmp/ImageFetch.Tests.home", Environment.GetEnvironmentVariable("HOME"));

        private static string Image(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images", name);
    }
}
