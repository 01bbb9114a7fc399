namespace ImageFetch {
    partial class RunTransfers {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.labelConfig = new System.Windows.Forms.Label();
            this.comboConfig = new System.Windows.Forms.ComboBox();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.labelExtensions = new System.Windows.Forms.Label();
            this.textExtensions = new System.Windows.Forms.TextBox();
            this.labelDestination = new System.Windows.Forms.Label();
            this.textDestination = new System.Windows.Forms.TextBox();
            this.labelDateFormat = new System.Windows.Forms.Label();
            this.textDateFormat = new System.Windows.Forms.TextBox();
            this.labelUndated = new System.Windows.Forms.Label();
            this.textUndated = new System.Windows.Forms.TextBox();
            this.checkUseUndated = new System.Windows.Forms.CheckBox();
            this.treeDevices = new System.Windows.Forms.TreeView();
            this.listLog = new System.Windows.Forms.ListBox();
            this.labelStatus = new System.Windows.Forms.Label();
            this.buttonTransfer = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelConfig
            // 
            this.labelConfig.AutoSize = true;
            this.labelConfig.Location = new System.Drawing.Point(12, 15);
            this.labelConfig.Name = "labelConfig";
            this.labelConfig.Text = "Setting:";
            // 
            // comboConfig
            // 
            this.comboConfig.Location = new System.Drawing.Point(100, 12);
            this.comboConfig.Name = "comboConfig";
            this.comboConfig.Size = new System.Drawing.Size(300, 21);
            this.comboConfig.TabIndex = 0;
            this.comboConfig.SelectedIndexChanged += new System.EventHandler(this.comboConfig_SelectedIndexChanged);
            this.comboConfig.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboConfig_KeyDown);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Location = new System.Drawing.Point(410, 11);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(75, 23);
            this.buttonDelete.TabIndex = 1;
            this.buttonDelete.Text = "Delete";
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // labelExtensions
            // 
            this.labelExtensions.AutoSize = true;
            this.labelExtensions.Location = new System.Drawing.Point(12, 44);
            this.labelExtensions.Name = "labelExtensions";
            this.labelExtensions.Text = "Extensions:";
            // 
            // textExtensions
            // 
            this.textExtensions.Location = new System.Drawing.Point(100, 41);
            this.textExtensions.Name = "textExtensions";
            this.textExtensions.Size = new System.Drawing.Size(385, 20);
            this.textExtensions.TabIndex = 2;
            this.textExtensions.TextChanged += new System.EventHandler(this.field_Changed);
            // 
            // labelDestination
            // 
            this.labelDestination.AutoSize = true;
            this.labelDestination.Location = new System.Drawing.Point(12, 70);
            this.labelDestination.Name = "labelDestination";
            this.labelDestination.Text = "Destination:";
            // 
            // textDestination
            // 
            this.textDestination.Location = new System.Drawing.Point(100, 67);
            this.textDestination.Name = "textDestination";
            this.textDestination.Size = new System.Drawing.Size(385, 20);
            this.textDestination.TabIndex = 3;
            this.textDestination.TextChanged += new System.EventHandler(this.field_Changed);
            // 
            // labelDateFormat
            // 
            this.labelDateFormat.AutoSize = true;
            this.labelDateFormat.Location = new System.Drawing.Point(12, 96);
            this.labelDateFormat.Name = "labelDateFormat";
            this.labelDateFormat.Text = "Date format:";
            // 
            // textDateFormat
            // 
            this.textDateFormat.Location = new System.Drawing.Point(100, 93);
            this.textDateFormat.Name = "textDateFormat";
            this.textDateFormat.Size = new System.Drawing.Size(150, 20);
            this.textDateFormat.TabIndex = 4;
            this.textDateFormat.TextChanged += new System.EventHandler(this.field_Changed);
            // 
            // labelUndated
            // 
            this.labelUndated.AutoSize = true;
            this.labelUndated.Location = new System.Drawing.Point(12, 122);
            this.labelUndated.Name = "labelUndated";
            this.labelUndated.Text = "Undated:";
            // 
            // textUndated
            // 
            this.textUndated.Location = new System.Drawing.Point(100, 119);
            this.textUndated.Name = "textUndated";
            this.textUndated.Size = new System.Drawing.Size(150, 20);
            this.textUndated.TabIndex = 5;
            this.textUndated.TextChanged += new System.EventHandler(this.field_Changed);
            // 
            // checkUseUndated
            // 
            this.checkUseUndated.AutoSize = true;
            this.checkUseUndated.Location = new System.Drawing.Point(260, 121);
            this.checkUseUndated.Name = "checkUseUndated";
            this.checkUseUndated.TabIndex = 6;
            this.checkUseUndated.Text = "Use for files without a date";
            this.checkUseUndated.CheckedChanged += new System.EventHandler(this.field_Changed);
            // 
            // treeDevices
            // 
            this.treeDevices.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.treeDevices.HideSelection = false;
            this.treeDevices.Location = new System.Drawing.Point(12, 150);
            this.treeDevices.Name = "treeDevices";
            this.treeDevices.Size = new System.Drawing.Size(300, 295);
            this.treeDevices.TabIndex = 7;
            this.treeDevices.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeDevices_BeforeExpand);
            this.treeDevices.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeDevices_AfterSelect);
            // 
            // listLog
            // 
            this.listLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listLog.HorizontalScrollbar = true;
            this.listLog.IntegralHeight = false;
            this.listLog.Location = new System.Drawing.Point(320, 150);
            this.listLog.Name = "listLog";
            this.listLog.Size = new System.Drawing.Size(430, 295);
            this.listLog.TabIndex = 8;
            // 
            // labelStatus
            // 
            this.labelStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelStatus.AutoSize = true;
            this.labelStatus.Location = new System.Drawing.Point(12, 460);
            this.labelStatus.Name = "labelStatus";
            // 
            // buttonTransfer
            // 
            this.buttonTransfer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonTransfer.Location = new System.Drawing.Point(594, 455);
            this.buttonTransfer.Name = "buttonTransfer";
            this.buttonTransfer.Size = new System.Drawing.Size(75, 23);
            this.buttonTransfer.TabIndex = 9;
            this.buttonTransfer.Text = "Transfer";
            this.buttonTransfer.Click += new System.EventHandler(this.buttonTransfer_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(675, 455);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 10;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // RunTransfers
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(762, 490);
            this.Controls.Add(this.labelConfig);
            this.Controls.Add(this.comboConfig);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.labelExtensions);
            this.Controls.Add(this.textExtensions);
            this.Controls.Add(this.labelDestination);
            this.Controls.Add(this.textDestination);
            this.Controls.Add(this.labelDateFormat);
            this.Controls.Add(this.textDateFormat);
            this.Controls.Add(this.labelUndated);
            this.Controls.Add(this.textUndated);
            this.Controls.Add(this.checkUseUndated);
            this.Controls.Add(this.treeDevices);
            this.Controls.Add(this.listLog);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.buttonTransfer);
            this.Controls.Add(this.buttonCancel);
            this.Name = "RunTransfers";
            this.Text = "Image Fetch";
            this.Load += new System.EventHandler(this.RunTransfers_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.RunTransfers_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelConfig;
        private System.Windows.Forms.ComboBox comboConfig;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Label labelExtensions;
        private System.Windows.Forms.TextBox textExtensions;
        private System.Windows.Forms.Label labelDestination;
        private System.Windows.Forms.TextBox textDestination;
        private System.Windows.Forms.Label labelDateFormat;
        private System.Windows.Forms.TextBox textDateFormat;
        private System.Windows.Forms.Label labelUndated;
        private System.Windows.Forms.TextBox textUndated;
        private System.Windows.Forms.CheckBox checkUseUndated;
        private System.Windows.Forms.TreeView treeDevices;
        private System.Windows.Forms.ListBox listLog;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.Button buttonTransfer;
        private System.Windows.Forms.Button buttonCancel;
    }
}
