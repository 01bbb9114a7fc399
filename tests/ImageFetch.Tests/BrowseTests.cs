/*
 * Checks the device tree built from a test device. AddToTree shows the device node with only its
 * top folders, and UpdateChildren fills the next level while leaving the device disconnected. On
 * an opened device, StatusMessage counts a folder's files and PathMatch reports exact, prefix and
 * no match.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ImageFetch.Tests {
    public class BrowseTests {
        private readonly MediaTreeTag root = TestDevice.Make();

        [Fact]
        public void AddToTree_ShowsTheDeviceWithItsTopFolders_AndUpdateChildrenFillsTheNextLevel() {
            using (TreeView tree = new TreeView()) {
                root.AddToTree(tree);

                TreeNode device = tree.Nodes.Cast<TreeNode>().Single();
                Assert.StartsWith("Camera: ", device.Text);
                Assert.Equal(new[] { "DCIM", "MISC" }, device.Nodes.Cast<TreeNode>().Select(n => n.Text));
                // Folders below the top level appear only after UpdateChildren is called on their
                // parent.
                Assert.Empty(device.Nodes[0].Nodes);

                MediaTreeTag.UpdateChildren(device);

                Assert.Equal("100CANON", device.Nodes[0].Nodes.Cast<TreeNode>().Single().Text);
                // The tag was never opened here, and filling the children leaves the device
                // disconnected.
                Assert.False(root.Device.IsConnected);
            }
        }

        [Fact]
        public void StatusMessage_CountsTheFiles_AndPathMatchTellsExactPrefixAndNoMatch() {
            root.Open();
            Assert.True(MediaTreeTag.FindChildPath(root, root.FullPath + @"\DCIM\100CANON", out MediaTreeTag tag));
            TreeNode node = new TreeNode { Tag = tag };

            Assert.Equal(@"\DCIM\100CANON contains 3 files.", tag.StatusMessage(out int files));
            Assert.Equal(3, files);
            // Lower-case input still gives 2, so the exact match ignores case.
            Assert.Equal(2, MediaTreeTag.PathMatch(node, tag.FullPath.ToLower()));
            // A path further down than the node gives 1, which is what makes SelectSource expand
            // the node and look inside.
            Assert.Equal(1, MediaTreeTag.PathMatch(node, tag.FullPath + @"\SUB"));
            Assert.Equal(0, MediaTreeTag.PathMatch(node, root.FullPath + @"\MISC"));
            // A node without a tag gives 0 instead of failing.
            Assert.Equal(0, MediaTreeTag.PathMatch(new TreeNode(), tag.FullPath));
            root.Close();
        }
    }
}
