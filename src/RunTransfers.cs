/*
 * Runs the main window. On load it opens each device that MediaDevice.GetDevices returns, adds it
 * to the tree and keeps its tag in deviceTags until the form closes, then fills the settings
 * fields from Program.Store. Selecting a tree node stores that node's path as the source, and
 * editing any field writes all fields back unless loadingConfig is set during a reload. Transfer
 * looks up the stored source among the device tags and awaits its TransferFiles. Cancel trips the
 * shared CancellationTokenSource, and AddMessage passes log lines to the UI thread.
 */
using MediaDevices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace ImageFetch {
    /// <summary>
    /// The main window: browses the connected devices, edits the named settings in
    /// <see cref="Program.Store"/> and runs the transfer of the selected setting.
    /// </summary>
    public partial class RunTransfers : Form {
        /// <summary>
        /// Holds one opened tag per device found at load. RunTransfers_FormClosed closes each of
        /// them, and buttonTransfer_Click searches them for the stored source path.
        /// </summary>
        private readonly List<MediaTreeTag> deviceTags = new List<MediaTreeTag>();
        /// <summary>
        /// Non-null only while a transfer is being awaited, so buttonCancel_Click does nothing
        /// between transfers.
        /// </summary>
        private CancellationTokenSource cancelSource;

        /// <summary>
        /// Set while the fields are filled from the store, so that filling them writes nothing back.
        /// </summary>
        private bool loadingConfig;

        public RunTransfers() {
            InitializeComponent();
        }

        private void RunTransfers_Load(object sender, EventArgs e) {
            foreach (MediaDevice device in MediaDevice.GetDevices()) {
                MediaTreeTag tag = new MediaTreeTag(device);
                tag.Open();
                tag.AddToTree(treeDevices);
                deviceTags.Add(tag);
            }
            // Settings are loaded after the devices so that LoadConfig's SelectSource can find the
            // saved source among the tree nodes already built.
            LoadConfig();
        }

        private void RunTransfers_FormClosed(object sender, FormClosedEventArgs e) {
            foreach (MediaTreeTag tag in deviceTags) {
                tag.Close();
            }
        }

        //
        // Browse
        //

        private void treeDevices_BeforeExpand(object sender, TreeViewCancelEventArgs e) => MediaTreeTag.UpdateChildren(e.Node);

        private void treeDevices_AfterSelect(object sender, TreeViewEventArgs e) {
            MediaTreeTag tag = MediaTreeTag.FromObject(e.Node.Tag);
            // The file count from the out parameter is discarded and only the message is shown,
            // for example "\DCIM\100CANON contains 3 files.".
            labelStatus.Text = tag.StatusMessage(out _);
            // This handler does not check loadingConfig. Any selection, including the one
            // SelectSource makes at the end of LoadConfig, writes the node's path as the current
            // setting's source.
            Program.Store.Sourcepath = tag.FullPath;
        }

        /// <summary>
        /// Expands each node that leads to the path and selects the one that matches it.
        /// </summary>
        private bool SelectSource(TreeNodeCollection nodes, string path) {
            foreach (TreeNode node in nodes) {
                // PathMatch gives 2 when the node's path equals the wanted one (case is ignored),
                // 1 when the wanted path lies below the node, and 0 otherwise, including for a
                // node without a tag, as the browse tests show.
                int match = MediaTreeTag.PathMatch(node, path);
                if (match == 2) {
                    treeDevices.SelectedNode = node;
                    return true;
                } else if (match == 1) {
                    // Expanding raises BeforeExpand, which calls UpdateChildren, so the node's
                    // children exist before the recursion walks them.
                    node.Expand();
                    if (SelectSource(node.Nodes, path)) {
                        return true;
                    }
                }
            }
            // No node matched at this level, so the caller keeps looking and the current selection
            // stays as it was.
            return false;
        }

        //
        // Settings
        //

        /// <summary>
        /// Fills the name list and the fields from the current setting, then selects its source.
        /// </summary>
        private void LoadConfig() {
            // The assignments below raise the combo's and the fields' change events. This flag
            // makes SelectConfig and field_Changed ignore them, so half-filled values are not
            // written back and LoadConfig is not re-entered.
            loadingConfig = true;
            string config = Program.Store.CurConfig;
            comboConfig.Items.Clear();
            comboConfig.Items.AddRange(Program.Store.GetConfigNames());
            comboConfig.Text = config;
            textExtensions.Text = Program.Store.Extensions;
            textDestination.Text = Program.Store.Destinationpath;
            textDateFormat.Text = Program.Store.DateFormat;
            textUndated.Text = Program.Store.Undated;
            checkUseUndated.Checked = Program.Store.UseUndated;
            loadingConfig = false;

            // Without a current setting nothing is selected. The source comes from the named
            // setting through GetConfigSource, not from the store's Sourcepath.
            if (!string.IsNullOrEmpty(config)) {
                SelectSource(treeDevices.Nodes, RegistryStore.GetConfigSource(config));
            }
        }

        private void SelectConfig(string config) {
            // Skips the events raised while LoadConfig refills the combo, and also skips empty
            // names.
            if (!loadingConfig && !string.IsNullOrEmpty(config)) {
                // Assigning a name makes it the current setting. The settings test shows that a
                // name set this way is kept and appears in GetConfigNames.
                Program.Store.CurConfig = config;
                LoadConfig();
            }
        }

        private void comboConfig_SelectedIndexChanged(object sender, EventArgs e) => SelectConfig(comboConfig.SelectedItem?.ToString());

        private void comboConfig_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Enter) {
                // Enter takes the typed text, so a name that is not in the list can start a new
                // setting.
                SelectConfig(comboConfig.Text);
            }
        }

        private void field_Changed(object sender, EventArgs e) {
            if (!loadingConfig) {
                // Every field is written on any change, which lets one handler serve all five
                // controls.
                Program.Store.Extensions = textExtensions.Text;
                Program.Store.Destinationpath = textDestination.Text;
                Program.Store.DateFormat = textDateFormat.Text;
                Program.Store.Undated = textUndated.Text;
                Program.Store.UseUndated = checkUseUndated.Checked;
            }
        }

        private void buttonDelete_Click(object sender, EventArgs e) {
            // After deletion CurConfig is null, and writes are dropped until a name is chosen
            // again, as the settings test shows. LoadConfig then shows that empty state.
            Program.Store.DeleteCurConfig();
            LoadConfig();
        }

        //
        // Transfer
        //

        private async void buttonTransfer_Click(object sender, EventArgs e) {
            string source = Program.Store.Sourcepath;
            MediaTreeTag tag = null;

            // Any stops at the first device tag whose subtree holds the path. FindChildPath fills
            // tag through the out variable, and tag is only used when a match is found.
            if (!deviceTags.Any(root => MediaTreeTag.FindChildPath(root, source, out tag))) {
                AddMessage($"No connected device holds '{source}'.");
                return;
            }

            // Disabled so that a second click cannot start another transfer that would replace
            // cancelSource.
            buttonTransfer.Enabled = false;
            using (cancelSource = new CancellationTokenSource()) {
                try {
                    // When the undated box is unchecked, an empty name is passed in place of the
                    // undated folder name.
                    await tag.TransferFiles(Program.Store.Destinationpath, Program.Store.Extensions, Program.Store.DateFormat,
                                            Program.Store.UseUndated ? Program.Store.Undated : string.Empty,
                                            cancelSource.Token, AddMessage);
                } catch (OperationCanceledException) {
                    // The log already ends with "-- Transfer interrupted --" and the summary.
                }
            }
            // Cleared after the using block has disposed the source, so a later Cancel click does
            // nothing.
            cancelSource = null;
            buttonTransfer.Enabled = true;
        }

        private void buttonCancel_Click(object sender, EventArgs e) => cancelSource?.Cancel();

        /// <summary>
        /// Called from the transfer's worker thread, so the message is handed to the UI thread.
        /// </summary>
        private void AddMessage(string message) {
            // Invoke waits until the UI thread has added the line, which keeps the messages in the
            // order the worker sent them.
            if (InvokeRequired) {
                Invoke(new Action<string>(AddMessage), message);
            } else {
                // Add returns the new item's index, and making it TopIndex scrolls the log to the
                // newest line.
                listLog.TopIndex = listLog.Items.Add(message);
            }
        }
    }
}
