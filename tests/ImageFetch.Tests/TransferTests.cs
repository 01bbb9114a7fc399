/*
 * Checks TransferFiles on the test device's DCIM\100CANON folder, copying into a fresh temporary
 * destination and collecting every message in log. xUnit creates a new instance for each test, so
 * each test gets its own device and destination. The tests cover date folders and skipping on a
 * second run, running with no filter and no undated name, an empty or missing destination, and
 * cancellation partway through.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace ImageFetch.Tests {
    public class TransferTests {
        private readonly MediaTreeTag root = TestDevice.Make();
        private readonly string destination = TestDevice.NewFolder();
        private readonly List<string> log = new List<string>();

        private MediaTreeTag Folder100Canon() {
            // FindChildPath needs the whole path from the device's root, including the device's
            // own name.
            Assert.True(MediaTreeTag.FindChildPath(root, root.FullPath + @"\DCIM\100CANON", out MediaTreeTag tag));
            return tag;
        }

        [Fact]
        public async Task TransferFiles_CopiesPickedFilesIntoDateFolders_AndSkipsThemNextTime() {
            MediaTreeTag tag = Folder100Canon();
            // A partial folder name such as \DCIM\100 does not match.
            Assert.False(MediaTreeTag.FindChildPath(root, root.FullPath + @"\DCIM\100", out _));

            await tag.TransferFiles(destination, "*.jpg", "yyyy-MM-dd", "Undated", CancellationToken.None, log.Add);

            // The dated JPEG goes into a folder named by its date in the given format. The *.jpg
            // filter matches the upper-case .JPG extension but leaves out NOTES.TXT.
            Assert.True(File.Exists(Path.Combine(destination, "2021-05-04", "IMG_0001.JPG")));
            Assert.True(File.Exists(Path.Combine(destination, "Undated", "IMG_0002.jpg")));
            // Exactly two copies confirms that NOTES.TXT was not transferred.
            Assert.Equal(2, Directory.GetFiles(destination, "*", SearchOption.AllDirectories).Length);
            Assert.Equal("Of 2 files, 2 were transferred successfully, 0 were skipped.", log[log.Count - 1]);
            // The device is disconnected again once TransferFiles ends.
            Assert.False(root.Device.IsConnected);

            // Overwriting the copy shows that the second run skips files that already exist
            // instead of replacing them.
            File.WriteAllText(Path.Combine(destination, "Undated", "IMG_0002.jpg"), "kept");
            await tag.TransferFiles(destination, "*.jpg", "yyyy-MM-dd", "Undated", CancellationToken.None, log.Add);

            Assert.Equal("kept", File.ReadAllText(Path.Combine(destination, "Undated", "IMG_0002.jpg")));
            Assert.Equal("Of 2 files, 0 were transferred successfully, 2 were skipped.", log[log.Count - 1]);
        }

        [Fact]
        public async Task TransferFiles_WithoutExtensionsOrUndatedName_CopiesEveryFileAndDatesTheRestToday() {
            await Folder100Canon().TransferFiles(destination, null, "yyyy-MM-dd", null, CancellationToken.None, log.Add);

            // With no undated name, files without a date go into a folder named by today's date,
            // and a null filter copies NOTES.TXT too.
            string today = Path.Combine(destination, DateTime.Now.ToString("yyyy-MM-dd"));
            Assert.True(File.Exists(Path.Combine(destination, "2021-05-04", "IMG_0001.JPG")));
            Assert.True(File.Exists(Path.Combine(today, "IMG_0002.jpg")));
            Assert.True(File.Exists(Path.Combine(today, "NOTES.TXT")));
        }

        [Fact]
        public async Task TransferFiles_WithoutDestinationOrToAMissingOne_ReportsItAndCopiesNothing() {
            string missing = Path.Combine(destination, "missing");
            await Folder100Canon().TransferFiles(string.Empty, "*.jpg", "yyyy-MM-dd", "Undated", CancellationToken.None, log.Add);
            await Folder100Canon().TransferFiles(missing, "*.jpg", "yyyy-MM-dd", "Undated", CancellationToken.None, log.Add);

            // These two errors are the whole log: when the destination check fails, no summary is
            // written and no folder is created.
            Assert.Equal(new[] { "Error: destination is not specified", $"Error: destination \"{missing}\" does not exist" }, log);
            Assert.False(Directory.Exists(missing));
        }

        [Fact]
        public async Task TransferFiles_Cancelled_EndsCanceledAfterTheSummary() {
            var cancel = new CancellationTokenSource();
            Task transfer = Folder100Canon().TransferFiles(destination, "*.jpg", "yyyy-MM-dd", "Undated", cancel.Token, message => {
                log.Add(message);
                // Cancels as soon as the first copy is reported, so only one of the two files is
                // transferred.
                if (message.Contains("Transferred")) {
                    cancel.Cancel();
                }
            });

            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => transfer);
            // The task ends as canceled rather than faulted, which the window's catch of
            // OperationCanceledException relies on.
            Assert.True(transfer.IsCanceled);
            // The interrupted marker comes just before the summary, and the summary counts the
            // single copy made.
            Assert.Equal("-- Transfer interrupted --", log[log.Count - 2]);
            Assert.Equal("Of 2 files, 1 were transferred successfully, 0 were skipped.", log[log.Count - 1]);
            Assert.Single(Directory.GetFiles(destination, "*", SearchOption.AllDirectories));
            Assert.False(root.Device.IsConnected);
        }
    }
}
