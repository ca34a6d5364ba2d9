namespace Enhancement
{
    partial class DepositCardForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelRegent1 = new Regent.Windows.PanelRegent();
            this.btnInquire = new Regent.Windows.ButtonRegent();
            this.btnRollback = new Regent.Windows.ButtonRegent();
            this.btnTransfer = new Regent.Windows.ButtonRegent();
            this.btnOK = new Regent.Windows.ButtonRegent();
            this.btnCancel = new Regent.Windows.ButtonRegent();
            this.dataGridViewRegent1 = new Regent.Windows.DataGridViewRegent();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)(this.panelRegent1)).BeginInit();
            this.panelRegent1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewRegent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // panelRegent1
            // 
            this.panelRegent1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.panelRegent1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this.panelRegent1.Controls.Add(this.btnInquire);
            this.panelRegent1.Controls.Add(this.btnRollback);
            this.panelRegent1.Controls.Add(this.btnTransfer);
            this.panelRegent1.Controls.Add(this.btnOK);
            this.panelRegent1.Controls.Add(this.btnCancel);
            this.panelRegent1.Location = new System.Drawing.Point(1, 1);
            this.panelRegent1.Margin = new System.Windows.Forms.Padding(1);
            this.panelRegent1.Name = "panelRegent1";
            this.panelRegent1.Size = new System.Drawing.Size(590, 40);
            this.panelRegent1.TabIndex = 0;
            // 
            // btnInquire
            // 
            this.btnInquire.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.btnInquire.Appearance.Options.UseForeColor = true;
            this.btnInquire.ButtonName = "";
            this.btnInquire.Location = new System.Drawing.Point(288, 6);
            this.btnInquire.Name = "btnInquire";
            this.btnInquire.Size = new System.Drawing.Size(88, 29);
            this.btnInquire.TabIndex = 3;
            this.btnInquire.Text = "查询(&F)";
            this.btnInquire.Click += new System.EventHandler(this.btnInquire_Click);
            // 
            // btnRollback
            // 
            this.btnRollback.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.btnRollback.Appearance.Options.UseForeColor = true;
            this.btnRollback.ButtonName = "";
            this.btnRollback.Location = new System.Drawing.Point(100, 6);
            this.btnRollback.Name = "btnRollback";
            this.btnRollback.Size = new System.Drawing.Size(88, 29);
            this.btnRollback.TabIndex = 1;
            this.btnRollback.Text = "撤消(&C)";
            this.btnRollback.Click += new System.EventHandler(this.btnRollback_Click);
            // 
            // btnTransfer
            // 
            this.btnTransfer.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.btnTransfer.Appearance.Options.UseForeColor = true;
            this.btnTransfer.ButtonName = "";
            this.btnTransfer.Location = new System.Drawing.Point(194, 6);
            this.btnTransfer.Name = "btnTransfer";
            this.btnTransfer.Size = new System.Drawing.Size(88, 29);
            this.btnTransfer.TabIndex = 2;
            this.btnTransfer.Text = "转提(&T)";
            this.btnTransfer.Click += new System.EventHandler(this.btnTransfer_Click);
            // 
            // btnOK
            // 
            this.btnOK.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.btnOK.Appearance.Options.UseForeColor = true;
            this.btnOK.ButtonName = "";
            this.btnOK.Location = new System.Drawing.Point(6, 6);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 29);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "增提(&D)";
            this.btnOK.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.btnCancel.Appearance.Options.UseForeColor = true;
            this.btnCancel.ButtonName = "";
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(383, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 29);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "关闭(&X)";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // dataGridViewRegent1
            // 
            this.dataGridViewRegent1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.dataGridViewRegent1.EmbeddedNavigator.Name = "";
            this.dataGridViewRegent1.Location = new System.Drawing.Point(1, 44);
            this.dataGridViewRegent1.MainView = this.gridView1;
            this.dataGridViewRegent1.Name = "dataGridViewRegent1";
            this.dataGridViewRegent1.Size = new System.Drawing.Size(590, 321);
            this.dataGridViewRegent1.TabIndex = 3;
            this.dataGridViewRegent1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Appearance.FooterPanel.ForeColor = System.Drawing.Color.Red;
            this.gridView1.Appearance.FooterPanel.Options.UseForeColor = true;
            this.gridView1.GridControl = this.dataGridViewRegent1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsView.ShowFooter = true;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // DepositCardForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(593, 366);
            this.Controls.Add(this.dataGridViewRegent1);
            this.Controls.Add(this.panelRegent1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Name = "DepositCardForm";
            this.Text = "提货卡增提";
            this.Load += new System.EventHandler(this.DepositCardForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DepositCardForm_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.panelRegent1)).EndInit();
            this.panelRegent1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewRegent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Regent.Windows.PanelRegent panelRegent1;
        private Regent.Windows.ButtonRegent btnCancel;
        private Regent.Windows.ButtonRegent btnOK;
        private Regent.Windows.ButtonRegent btnInquire;
        private Regent.Windows.DataGridViewRegent dataGridViewRegent1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private Regent.Windows.ButtonRegent btnRollback;
        private Regent.Windows.ButtonRegent btnTransfer;
    }
}
