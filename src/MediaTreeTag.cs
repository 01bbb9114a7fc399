/*
 * Shows a media device, or one directory on it, as the Tag of a WinForms TreeView node, and copies
 * that directory's files into folders named by date. A root tag wraps the device, and each child
 * tag wraps a directory while sharing the root's MediaDevice. AddChildDirectories fills Children
 * and, when given a node, that node's subnodes; FindChildPath walks down from a root tag by
 * comparing FullPath prefixes. TransferFiles runs on a background task, connecting the device only
 * for the run, and picks each file's folder from its creation date or embedded metadata.
 */
using MediaDevices;
using MetadataExtractor;
using MetadataExtractor.Formats.Exif;
using MetadataExtractor.Formats.Exif.Makernotes;
using MetadataExtractor.Formats.Iptc;
using MetadataExtractor.Formats.QuickTime;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ImageFetch {
    internal class MediaTreeTag {
        /// <summary>
        /// Receives progress and error text; every call site uses ?.Invoke, so a null handler just
        /// means no messages.
        /// </summary>
        public delegate void TransferMessageHandler(string message);

        /// <summary>
        /// Set only by the device constructor; it decides whether DirectoryInfo, FullPath and
        /// ToString come from the device or from the stored directory.
        /// </summary>
        private readonly bool isRoot;
        /// <summary>
        /// Shared by AddToTree, BeginUpdate and EndUpdate to record that a TreeView update is in
        /// progress.
        /// </summary>
        private bool updatingTree;
        private MediaDirectoryInfo _DirectoryInfo;

        public MediaDevice Device { get; }

        public MediaDirectoryInfo DirectoryInfo {
            get {
                // A root tag queries the device on every read and caches the result in
                // _DirectoryInfo; a child returns the directory it was built with.
                return isRoot
                    ? _DirectoryInfo = Device.GetRootDirectory()
                    : _DirectoryInfo;
            }
        }

        /// <summary>
        /// Root tag: no directory is stored here, because DirectoryInfo fetches the root directory
        /// when it is read.
        /// </summary>
        public MediaTreeTag(MediaDevice device) {
            isRoot = true;
            updatingTree = false;

            Device = device;
            _DirectoryInfo = null;

            Children = new List<MediaTreeTag>();
        }

        /// <summary>
        /// Child tag: it takes the parent's device, so connecting or disconnecting through any tag
        /// affects the whole tree.
        /// </summary>
        public MediaTreeTag(MediaTreeTag tagParent, MediaDirectoryInfo directoryInfo) {
            isRoot = false;
            updatingTree = false;

            Device = tagParent.Device;
            _DirectoryInfo = directoryInfo;

            Children = new List<MediaTreeTag>();
        }

        /// <summary>
        /// With the flag already set, the BeginUpdate inside AddChildDirectories skips
        /// TreeView.BeginUpdate, while its EndUpdate still calls TreeView.EndUpdate and clears the
        /// flag.
        /// </summary>
        public void AddToTree(TreeView tree) {
            updatingTree = true;
            TreeNode node = toTreeNode();

            tree.Nodes.Add(node);
            AddChildDirectories(node);
            updatingTree = false;
        }

        //
        // Helper
        //

        /// <summary>
        /// Create a detached <see cref="TreeNode"/>.
        /// </summary>
        /// <returns>The TreeTag object in a TreeNode</returns>
        /// <remarks>The caller must add the node to a <see cref="TreeView"/>.</remarks>
        private TreeNode toTreeNode() => new TreeNode(ToString()) { Tag = this };

        /// <summary>
        /// Calls TreeView.BeginUpdate only when no update is flagged; a null node or a node outside
        /// any view still sets the flag.
        /// </summary>
        private void BeginUpdate(TreeNode node) {
            if (!updatingTree) {
                node?.TreeView?.BeginUpdate();
            }
            updatingTree = true;
        }

        /// <summary>
        /// Calls TreeView.EndUpdate whenever the flag is set, then clears it in every case.
        /// </summary>
        private void EndUpdate(TreeNode node) {
            if (updatingTree) {
                node?.TreeView?.EndUpdate();
            }
            updatingTree = false;
        }

        /// <summary>
        /// Filled only by AddChildDirectories, which clears it first, so it holds the latest
        /// listing only.
        /// </summary>
        public List<MediaTreeTag> Children { get; }

        /// <summary>
        /// Connects only when needed; Close disconnects whether or not this call connected.
        /// </summary>
        public void Open() {
            if (!Device.IsConnected) {
                Device.Connect();
            }
        }

        public void Close() {
            if (Device.IsConnected) {
                Device.Disconnect();
            }
        }

        public static MediaTreeTag FromObject(object obj) => obj as MediaTreeTag;

        public static bool isMediaTreeTag(object obj) => obj is MediaTreeTag;

        /// <summary>
        /// Loads the subdirectories of each direct child node, so the tree holds one more level
        /// below node; nodes whose Tag is not a MediaTreeTag are left as they are.
        /// </summary>
        public static void UpdateChildren(TreeNode node) {
            foreach (TreeNode child in node.Nodes) {
                if (isMediaTreeTag(child.Tag)) {
                    MediaTreeTag.FromObject(child.Tag).AddChildDirectories(child);
                }
            }
        }

        /// <summary>
        /// Returns 2 when fullpath equals the tag's FullPath, 1 when fullpath starts with it, and 0
        /// otherwise or when the Tag is not a MediaTreeTag; the comparison uses the current culture
        /// and ignores case. Example: a tag path "Cam: Maker:-Model\DCIM" against "Cam:
        /// Maker:-Model\DCIM\100" gives 1.
        /// </summary>
        public static int PathMatch(TreeNode node, string fullpath) {
            if (isMediaTreeTag(node.Tag)) {
                MediaTreeTag tag = MediaTreeTag.FromObject(node.Tag);

                if (fullpath.Equals(tag.FullPath, StringComparison.CurrentCultureIgnoreCase)) {
                    return 2;
                } else if (fullpath.StartsWith(tag.FullPath, StringComparison.CurrentCultureIgnoreCase)) {
                    return 1;
                }
            }

            return 0;
        }

        /// <summary>
        /// On false, result stays null; on true, it holds the tag whose FullPath equals fullpath.
        /// </summary>
        public static bool FindChildPath(MediaTreeTag root, string fullpath, out MediaTreeTag result) {
            result = null;
            return SelectRecursive(root, fullpath, ref result);
        }

        /// <summary>
        /// Walks depth-first and stops at the first child whose branch returns true. On a prefix
        /// match it reloads the tag's Children without a tree node, so the lookup builds tags but
        /// changes no TreeView.
        /// </summary>
        private static bool SelectRecursive(MediaTreeTag tag, string directoryPath, ref MediaTreeTag result) {
            int match = PathMatch(tag, directoryPath);

            if (match == 1) {
                tag.AddChildDirectories();

                foreach (MediaTreeTag child in tag.Children) {
                    if (SelectRecursive(child, directoryPath, ref result)) {
                        return true;
                    }
                }

                return false;
            } else if (match == 2) {
                result = tag;
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Follows the same 2/1/0 rule as the TreeNode overload, with the tag given directly.
        /// </summary>
        private static int PathMatch(MediaTreeTag tag, string fullpath) {
            if (fullpath.Equals(tag.FullPath, StringComparison.CurrentCultureIgnoreCase)) {
                return 2;
            } else if (fullpath.StartsWith(tag.FullPath, StringComparison.CurrentCultureIgnoreCase)) {
                return 1;
            } else {
                return 0;
            }
        }

        /// <summary>
        /// Connects only if the device was not already connected, and the finally block disconnects
        /// only in that case, so the caller's connection state is kept; EndUpdate also runs there,
        /// so the view is released even when listing fails.
        /// </summary>
        public void AddChildDirectories(TreeNode node = null) {
            bool initialOpen = Device.IsConnected;

            BeginUpdate(node);
            node?.Nodes.Clear();
            Children.Clear();
            if (!initialOpen) {
                Device.Connect();
            }
            try {
                // DirectoryInfo is read after the connect step above, and for a root tag this read
                // queries the device.
                foreach (MediaDirectoryInfo directoryInfo in DirectoryInfo.EnumerateDirectories()) {
                    MediaTreeTag child = new MediaTreeTag(this, directoryInfo);
                    Children.Add(child);
                    // New child nodes get no subnodes of their own here; UpdateChildren adds that
                    // next level.
                    node?.Nodes.Add(child.toTreeNode());
                }
            } finally {
                if (!initialOpen) {
                    Device.Disconnect();
                }
                EndUpdate(node);
            }
        }

        //
        // Transfer files
        //

        public Task TransferFiles(string Destinationpath, string ExtensionList, string DateFmt, string Undated,
                                  System.Threading.CancellationToken token, TransferMessageHandler messageHandler = null) {
            // Passing the token to Task.Run means a token cancelled before the task starts leaves
            // it cancelled without running the body.
            return Task.Run(() =>
            {
                bool initialOpen = Device.IsConnected;
                int files = 0;

                int transferred = 0;
                int skipped = 0;

                // Destination problems are reported through the handler instead of thrown; the
                // task then ends normally without touching the device.
                if (string.IsNullOrEmpty(Destinationpath)) {
                    messageHandler?.Invoke("Error: destination is not specified");
                } else if (!System.IO.Directory.Exists(Destinationpath)) {
                    messageHandler?.Invoke($"Error: destination \"{Destinationpath}\" does not exist");
                } else {
                    if (!initialOpen) {
                        Device.Connect();
                    }

                    try {
                        // The default entry gives the search pattern "*.*".
                        string[] ExtList = new[] { "*" };
                        DirectoryInfo destination = new DirectoryInfo(Destinationpath);

                        if (!string.IsNullOrEmpty(ExtensionList)) {
                            // Example: "*.JPG;.mov" becomes "jpg" and "mov", because TrimStart
                            // removes every leading '*' and '.'.
                            ExtList = ExtensionList
                                .Split(';')
                                .Select(r => r.TrimStart('*', '.').ToLower())
                                .ToArray();
                        }

                        foreach (string ext in ExtList) {
                            if (token.IsCancellationRequested) {
                                break;
                            }

                            messageHandler?.Invoke($"Looking for file type \"*.{ext}\"");

                            // Only the top directory is searched. If extension entries overlap, as
                            // with "jpg" and "*", a file found twice is copied the first time and
                            // reported as skipped the second time.
                            var mediaFiles = DirectoryInfo.EnumerateFiles($"*.{ext}", SearchOption.TopDirectoryOnly);
                            // The total grows one extension at a time, so percentages are measured
                            // against the files found so far.
                            files += mediaFiles.Count();
                            foreach (MediaFileInfo file in mediaFiles) {
                                if (token.IsCancellationRequested) {
                                    break;
                                }

                                // The whole file is copied into memory so that the metadata reader
                                // and SaveFile can each read it from the start. Position is reset
                                // because CopyTo leaves it at the end.
                                using (Stream source = file.OpenRead()) {
                                    using (MemoryStream stream = new MemoryStream()) {
                                        try {
                                            source.CopyTo(stream);
                                            stream.Position = 0;

                                            string folderName = GetExifTransferFolderName(file, stream, DateFmt, Undated, messageHandler);
                                            if (SaveFile(destination, file, stream, folderName)) {
                                                ++transferred;
                                                messageHandler?.Invoke($"{getPercentage(files, transferred, skipped)} - Transferred {file.Name} to '{folderName}'.");
                                            } else {
                                                ++skipped;
                                                messageHandler?.Invoke($"{getPercentage(files, transferred, skipped)} - Skipping, already transferred {file.Name}.");
                                            }
                                        } catch (Exception oops) {
                                            messageHandler?.Invoke($"Error in {file.Name}: {oops.Message}");
                                        }
                                    }
                                }
                            }
                        }

                        // Cancellation only breaks the loops, so the summary below is still
                        // reported before the task ends.
                        if (token.IsCancellationRequested) {
                            messageHandler?.Invoke("-- Transfer interrupted --");
                        }

                        messageHandler?.Invoke($"Of {files} files, {transferred} were transferred successfully, {skipped} were skipped.");
                    } finally {
                        // The device is disconnected before the throw below, also when listing the
                        // files fails, so every run restores the connection state.
                        if (!initialOpen) {
                            Device.Disconnect();
                        }
                    }

                    // This runs after the finally block, so the device is already disconnected
                    // when the task ends as cancelled.
                    token.ThrowIfCancellationRequested();
                }
            }, token);
        }

        /// <summary>
        /// Math.Max keeps the divisor at least 1. Example: total 8, transferred 3, skipped 1 gives
        /// 4 / 8 * 100 = "50.00%".
        /// </summary>
        private string getPercentage(int total, int transferred, int skipped) {
            float t = Math.Max(total, 1);
            float f = ((transferred + skipped) / t) * 100.0f;
            return $"{f.ToString("N2")}%";
        }

        /// <summary>
        /// The device's own creation time wins when present and later than DateTime.MinValue;
        /// metadata is read only when it is missing.
        /// </summary>
        private string GetExifTransferFolderName(MediaFileInfo file, Stream stream, string datefmt, string Undated, TransferMessageHandler messageHandler) {
            try {
                if (file.CreationTime.HasValue && file.CreationTime.Value > DateTime.MinValue) {
                    return file.CreationTime.Value.ToString(datefmt);
                } else {
                    // The caller set the stream's Position to 0, so parsing starts at the
                    // beginning of the file.
                    var directories = ImageMetadataReader.ReadMetadata(stream);

#pragma warning disable 1587 // warning CS1587: XML comment is not placed on a valid program element

                    /// ExifSubIfd / DateTimeOriginal ~ 36867 - 0x9003
                    /// ExifSubIfd / DateTimeDigitized ~ 36868 - 0x9004
                    /// ExifIfd0 / DateTime ~ 306 - 0x0132
                    /// 
                    // The sub-IFD, which holds the capture dates, goes before IFD0, whose DateTime is
                    // the modify date.
                    foreach (var directory in directories.OfType<ExifDirectoryBase>().OrderBy(d => !(d is ExifSubIfdDirectory))) {
                        // Within one EXIF directory the original, digitized and plain DateTime
                        // tags are tried in that order, and the first one that parses is used.
                        // Later directories are read only when an earlier one yields none of
                        // these.
                        DateTime? taken = GetDateTime(directory, ExifDirectoryBase.TagDateTimeOriginal, messageHandler);
                        if (taken.HasValue) {
                            return taken.Value.ToString(datefmt);
                        }

                        taken = GetDateTime(directory, ExifDirectoryBase.TagDateTimeDigitized, messageHandler);
                        if (taken.HasValue) {
                            return taken.Value.ToString(datefmt);
                        }
                        taken = GetDateTime(directory, ExifDirectoryBase.TagDateTime, messageHandler);
                        if (taken.HasValue) {
                            return taken.Value.ToString(datefmt);
                        }
                    }

                    /// QuickTimeMovieHeader / ~ 3 - 0x0003 Datetime
                    /// 
                    foreach (var directory in directories.OfType<QuickTimeMovieHeaderDirectory>()) {
                        // The remaining sources are tried in the order written: QuickTime, Kodak,
                        // IPTC, Canon, both Olympus directories, then both Reconyx directories.
                        DateTime? taken = GetDateTime(directory, QuickTimeMovieHeaderDirectory.TagCreated, messageHandler);
                        if (taken.HasValue) {
                            return taken.Value.ToString(datefmt);
                        }
                    }

                    /// KodakMakerNote / ~ 100 - 0x0064 Datetime
                    /// 
                    foreach (var directory in directories.OfType<KodakMakernoteDirectory>()) {
                        DateTime? taken = GetDateTime(directory, KodakMakernoteDirectory.TagDateTimeStamp, messageHandler);
                        if (taken.HasValue) {
                            return taken.Value.ToString(datefmt);
                        }
                    }

                    /// Iptc / ~ 567 - 0x237
                    /// Iptc / ~ 574 - 0x23E
                    /// 
                    foreach (var directory in directories.OfType<IptcDirectory>()) {
                        DateTime? taken = GetDateTime(directory, IptcDirectory.TagDateCreated, messageHandler);
                        if (taken.HasValue) {
                            return taken.Value.ToString(datefmt);
                        }

                        taken = GetDateTime(directory, IptcDirectory.TagDigitalDateCreated, messageHandler);
                        if (taken.HasValue) {
                            return taken.Value.ToString(datefmt);
                        }
                    }

                    /// CanonMakerNote / ~ 28 - 0x001C
                    /// 
                    foreach (var directory in directories.OfType<CanonMakernoteDirectory>()) {
                        DateTime? taken = GetDateTime(directory, CanonMakernoteDirectory.TagDateStampMode, messageHandler);
                        if (taken.HasValue) {
                            return taken.Value.ToString(datefmt);
                        }
                    }

                    /// OlympusMakernote / ~ 61462 - 0xF016
                    /// 
                    foreach (var directory in directories.OfType<OlympusMakernoteDirectory>()) {
                        DateTime? taken = GetDateTime(directory, OlympusMakernoteDirectory.CameraSettings.TagDate, messageHandler);
                        if (taken.HasValue) {
                            return taken.Value.ToString(datefmt);
                        }
                    }

                    /// Olympus Camera Settings Makernote / DateTime1 ~ 2312 - 0x0908
                    /// 
                    foreach (var directory in directories.OfType<OlympusCameraSettingsMakernoteDirectory>()) {
                        DateTime? taken = GetDateTime(directory, OlympusCameraSettingsMakernoteDirectory.TagDateTimeUtc, messageHandler);
                        if (taken.HasValue) {
                            return taken.Value.ToString(datefmt);
                        }
                    }

                    /// ReconyxHyperFire / DateTimeOriginal ~ 22 - 0x16 ASCII = 2009-02-18 18:29:20 
                    /// 
                    foreach (var directory in directories.OfType<ReconyxHyperFireMakernoteDirectory>()) {
                        DateTime? taken = GetDateTime(directory, ReconyxHyperFireMakernoteDirectory.TagDateTimeOriginal, messageHandler);
                        if (taken.HasValue) {
                            return taken.Value.ToString(datefmt);
                        }
                    }

                    /// ReconyxUltraFire / DateTimeOriginal ~ 59 - 0x3b ASCII = 2009-02-18 18:29:20 
                    /// 
                    foreach (var directory in directories.OfType<ReconyxUltraFireMakernoteDirectory>()) {
                        DateTime? taken = GetDateTime(directory, ReconyxUltraFireMakernoteDirectory.TagDateTimeOriginal, messageHandler);
                        if (taken.HasValue) {
                            return taken.Value.ToString(datefmt);
                        }
                    }

#pragma warning restore 1587

                    // A non-empty Undated is used word for word as the folder name; otherwise
                    // today's date is formatted with datefmt.
                    if (string.IsNullOrEmpty(Undated)) {
                        messageHandler?.Invoke("Error getting the file date, using the current date.");
                        return DateTime.Now.ToString(datefmt);
                    } else {
                        messageHandler?.Invoke($"Error getting the file date, using \"{Undated}\".");
                        return Undated;
                    }
                }
            } catch (Exception oops) {
                // Any exception in the lookup falls back to today's date, never to Undated.
                messageHandler?.Invoke($"Error getting the file date: {oops.Message}");
                return DateTime.Now.ToString(datefmt);
            }
        }

        /// <summary>
        /// Returns null when the tag is absent or cannot be read as a date; in the second case the
        /// error message is reported first.
        /// </summary>
        private DateTime? GetDateTime<T>(T directory, int tagType, TransferMessageHandler messageHandler)
            where T : MetadataExtractor.Directory {
            if (directory != null && directory.ContainsTag(tagType)) {
                try {
                    return directory.GetDateTime(tagType);
                } catch (Exception oops) {
                    messageHandler?.Invoke($"Error getting the file date: {oops.Message}");
                }
            }

            return null;
        }

        /// <summary>
        /// Returns true only when it writes a new file. It returns false when the destination root
        /// is gone or a file with the same name already exists in the date folder; contents are not
        /// compared. The date folder is created on demand.
        /// </summary>
        private bool SaveFile(DirectoryInfo saveDirectory, MediaFileInfo file, Stream stream, string folderName) {
            if (saveDirectory.Exists) {
                DirectoryInfo exifSaveDirectory = new DirectoryInfo(Path.Combine(saveDirectory.FullName, folderName));
                if (!exifSaveDirectory.Exists) {
                    exifSaveDirectory.Create();
                }

                FileInfo saveFile = new FileInfo(Path.Combine(exifSaveDirectory.FullName, file.Name));
                if (!saveFile.Exists) {
                    // The metadata reader moved the stream's position, so it is rewound before
                    // copying.
                    stream.Position = 0;
                    using (FileStream destination = saveFile.OpenWrite()) {
                        stream.CopyTo(destination);
                    }
                    return true;
                }
            }

            return false;
        }
    
        /// <summary>
        /// Counts every file in the directory without an extension filter and gives the count
        /// through files.
        /// </summary>
        public string StatusMessage(out int files) {
            files = DirectoryInfo.EnumerateFiles().Count();
            return $"{DirectoryInfo.FullName} contains {files} files.";
        }

        //
        // String representations
        //

        public string FullPath => isRoot
            ? rootName
            : rootName + DirectoryInfo.FullName;

        /// <summary>
        /// This is the text shown on the tree node: the device label for the root, or the
        /// directory's own name otherwise.
        /// </summary>
        public override string ToString() => isRoot
            ? rootName
            : DirectoryInfo.Name;

        /// <summary>
        /// Example: FriendlyName "Cam", Manufacturer "Maker - " and Description "Model" give "Cam:
        /// Maker:-Model", because TrimEnd removes trailing dashes and spaces.
        /// </summary>
        private string rootName => string.IsNullOrEmpty(Device.FriendlyName)
            ? $"device: {Device.Manufacturer.TrimEnd('-', ' ')}:-{Device.Description}"
            : $"{Device.FriendlyName}: {Device.Manufacturer.TrimEnd('-', ' ')}:-{Device.Description}";
    }
}
