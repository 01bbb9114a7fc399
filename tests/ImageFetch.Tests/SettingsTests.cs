/*
 * Checks the registry-backed settings. A named setting written through one RegistryStore is read
 * back by a new store, listed, read by source and deleted. Given a saved source, the main window
 * lists the test device and selects that folder when shown. Each test uses a fresh name so runs do
 * not collide, and the constructor first asserts that the tests' own registry home is in use.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ImageFetch.Tests {
    public class SettingsTests {
        // Mono's registry keeps key names in lower case.
        private readonly string name = "test-" + Guid.NewGuid().ToString("N");

        public SettingsTests() => TestDevice.AssertOwnRegistry();

        [Fact]
        public void NamedSetting_LastsAcrossStores_IsListedAndReadBySource_AndIsDeleted() {
            using (RegistryStore store = new RegistryStore()) {
                store.CurConfig = name;
                store.Extensions = "*.jpg;*.mov";
                store.Sourcepath = @"Camera: Stand-in:-MTP folder\DCIM";
                store.Destinationpath = "/tmp/photos";
                store.DateFormat = "yyyy-MM-dd";
                store.Undated = "Undated";
                store.UseUndated = true;
            }

            // A new store reads the values back, which shows they were written to the registry and
            // not kept in the first store's memory.
            using (RegistryStore store = new RegistryStore()) {
                Assert.Equal(name, store.CurConfig);
                Assert.Equal("*.jpg;*.mov", store.Extensions);
                Assert.Equal("/tmp/photos", store.Destinationpath);
                Assert.Equal("yyyy-MM-dd", store.DateFormat);
                Assert.Equal("Undated", store.Undated);
                Assert.True(store.UseUndated);
                Assert.Contains(name, store.GetConfigNames());
                // GetConfigSource is static and reads any named setting by its name.
                Assert.Equal(@"Camera: Stand-in:-MTP folder\DCIM", RegistryStore.GetConfigSource(name));

                // The store's own keys stay usable after GetConfigSource.
                store.DateFormat = "dd.MM.yyyy";
                Assert.Equal("dd.MM.yyyy", store.DateFormat);

                store.DeleteCurConfig();

                Assert.DoesNotContain(name, store.GetConfigNames());
                // Deleting the current setting clears CurConfig. After that, writes are dropped
                // and reads give an empty string.
                Assert.Null(store.CurConfig);
                store.Extensions = "*.png";
                Assert.Equal(string.Empty, store.Extensions);
            }
        }

        [Fact]
        public void RunTransfers_ListsTheDevice_AndSelectsTheSavedSource() {
            MediaTreeTag root = TestDevice.Make();
            string source = root.FullPath + @"\DCIM\100CANON";

            // The window reads Program.Store directly, so the test assigns it here and disposes it
            // at the end.
            using (Program.Store = new RegistryStore()) {
                Program.Store.CurConfig = name;
                Program.Store.Sourcepath = source;

                using (RunTransfers window = new RunTransfers()) {
                    // Show raises Load, which builds the tree and runs LoadConfig, so the
                    // assertions below see the saved source already selected.
                    window.Show();

                    TreeView tree = (TreeView)window.Controls["treeDevices"];
                    Assert.Equal(root.FullPath, tree.Nodes.Cast<TreeNode>().Single().Text);
                    // The nested folder can be selected only because SelectSource expanded each
                    // node along the path.
                    Assert.Equal(source, MediaTreeTag.FromObject(tree.SelectedNode.Tag).FullPath);
                    Assert.Equal(@"\DCIM\100CANON contains 3 files.", window.Controls["labelStatus"].Text);
                    window.Close();
                }
                // Removes the named setting so it does not remain in the tests' registry.
                Program.Store.DeleteCurConfig();
            }
        }
    }
}
