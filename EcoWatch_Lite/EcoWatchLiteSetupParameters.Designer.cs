namespace EcoWatch_Lite
{
    partial class EcoWatchLiteSetupParameters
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

        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblSelected = new System.Windows.Forms.Label();
            this.lstSelected = new System.Windows.Forms.ListBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.lblAvailable = new System.Windows.Forms.Label();
            this.lstAvailable = new System.Windows.Forms.ListBox();
            this.lblUnitsChoice = new System.Windows.Forms.Label();
            this.cboUnits = new System.Windows.Forms.ComboBox();
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblUnits = new System.Windows.Forms.Label();
            this.txtUnits = new System.Windows.Forms.TextBox();
            this.lblOriginal = new System.Windows.Forms.Label();
            this.btnDefault = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Text = "";
            this.lblTitle.Location = new System.Drawing.Point(12, 8);
            this.lblTitle.Size = new System.Drawing.Size(520, 22);
            // 
            // lblSelected
            // 
            this.lblSelected.Text = "Selected (report order)";
            this.lblSelected.Location = new System.Drawing.Point(12, 36);
            this.lblSelected.Size = new System.Drawing.Size(220, 20);
            // 
            // lstSelected
            // 
            this.lstSelected.Name = "lstSelected";
            this.lstSelected.Location = new System.Drawing.Point(12, 58);
            this.lstSelected.Size = new System.Drawing.Size(220, 260);
            this.lstSelected.SelectedIndexChanged += new System.EventHandler(this.lstSelected_SelectedIndexChanged);
            // 
            // btnAdd
            // 
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Text = "< Add";
            this.btnAdd.Location = new System.Drawing.Point(242, 90);
            this.btnAdd.Size = new System.Drawing.Size(100, 28);
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Text = "Remove >";
            this.btnRemove.Location = new System.Drawing.Point(242, 124);
            this.btnRemove.Size = new System.Drawing.Size(100, 28);
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnUp
            // 
            this.btnUp.Name = "btnUp";
            this.btnUp.Text = "Up";
            this.btnUp.Location = new System.Drawing.Point(242, 174);
            this.btnUp.Size = new System.Drawing.Size(100, 28);
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // btnDown
            // 
            this.btnDown.Name = "btnDown";
            this.btnDown.Text = "Down";
            this.btnDown.Location = new System.Drawing.Point(242, 208);
            this.btnDown.Size = new System.Drawing.Size(100, 28);
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // lblAvailable
            // 
            this.lblAvailable.Text = "Available";
            this.lblAvailable.Location = new System.Drawing.Point(352, 36);
            this.lblAvailable.Size = new System.Drawing.Size(220, 20);
            // 
            // lstAvailable
            // 
            this.lstAvailable.Name = "lstAvailable";
            this.lstAvailable.Location = new System.Drawing.Point(352, 58);
            this.lstAvailable.Size = new System.Drawing.Size(220, 260);
            this.lstAvailable.SelectedIndexChanged += new System.EventHandler(this.lstAvailable_SelectedIndexChanged);
            // 
            // lblUnitsChoice
            // 
            this.lblUnitsChoice.Text = "Parameter";
            this.lblUnitsChoice.Location = new System.Drawing.Point(12, 332);
            this.lblUnitsChoice.Size = new System.Drawing.Size(100, 20);
            // 
            // cboUnits
            // 
            this.cboUnits.Name = "cboUnits";
            this.cboUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboUnits.Location = new System.Drawing.Point(120, 328);
            this.cboUnits.Size = new System.Drawing.Size(220, 24);
            this.cboUnits.SelectedIndexChanged += new System.EventHandler(this.cboUnits_SelectedIndexChanged);
            // 
            // lblName
            // 
            this.lblName.Text = "Name shown";
            this.lblName.Location = new System.Drawing.Point(12, 364);
            this.lblName.Size = new System.Drawing.Size(100, 20);
            // 
            // txtName
            // 
            this.txtName.Name = "txtName";
            this.txtName.Location = new System.Drawing.Point(120, 360);
            this.txtName.Size = new System.Drawing.Size(140, 24);
            this.txtName.TextChanged += new System.EventHandler(this.txtNameOrUnits_TextChanged);
            // 
            // lblUnits
            // 
            this.lblUnits.Text = "Units shown";
            this.lblUnits.Location = new System.Drawing.Point(270, 364);
            this.lblUnits.Size = new System.Drawing.Size(90, 20);
            // 
            // txtUnits
            // 
            this.txtUnits.Name = "txtUnits";
            this.txtUnits.Location = new System.Drawing.Point(362, 360);
            this.txtUnits.Size = new System.Drawing.Size(100, 24);
            this.txtUnits.TextChanged += new System.EventHandler(this.txtNameOrUnits_TextChanged);
            // 
            // lblOriginal
            // 
            this.lblOriginal.Text = "";
            this.lblOriginal.Location = new System.Drawing.Point(120, 390);
            this.lblOriginal.Size = new System.Drawing.Size(400, 20);
            // 
            // btnDefault
            // 
            this.btnDefault.Name = "btnDefault";
            this.btnDefault.Text = "Default";
            this.btnDefault.Location = new System.Drawing.Point(12, 424);
            this.btnDefault.Size = new System.Drawing.Size(100, 28);
            this.btnDefault.Click += new System.EventHandler(this.btnDefault_Click);
            // 
            // btnOK
            // 
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "OK";
            this.btnOK.Location = new System.Drawing.Point(362, 424);
            this.btnOK.Size = new System.Drawing.Size(100, 28);
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Location = new System.Drawing.Point(472, 424);
            this.btnCancel.Size = new System.Drawing.Size(100, 28);
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            // 
            // EcoWatchLiteSetupParameters
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 464);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblSelected);
            this.Controls.Add(this.lstSelected);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.lblAvailable);
            this.Controls.Add(this.lstAvailable);
            this.Controls.Add(this.lblUnitsChoice);
            this.Controls.Add(this.cboUnits);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblUnits);
            this.Controls.Add(this.txtUnits);
            this.Controls.Add(this.lblOriginal);
            this.Controls.Add(this.btnDefault);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Name = "EcoWatchLiteSetupParameters";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblSelected;
        private System.Windows.Forms.ListBox lstSelected;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.Label lblAvailable;
        private System.Windows.Forms.ListBox lstAvailable;
        private System.Windows.Forms.Label lblUnitsChoice;
        private System.Windows.Forms.ComboBox cboUnits;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblUnits;
        private System.Windows.Forms.TextBox txtUnits;
        private System.Windows.Forms.Label lblOriginal;
        private System.Windows.Forms.Button btnDefault;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
