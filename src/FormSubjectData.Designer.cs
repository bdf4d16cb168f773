namespace MiroLin
{
    partial class FormSubjectData
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.lblCol = new System.Windows.Forms.Label();
            this.nudCol = new System.Windows.Forms.NumericUpDown();
            this.lblRow = new System.Windows.Forms.Label();
            this.nudRow = new System.Windows.Forms.NumericUpDown();
            this.lblBegin = new System.Windows.Forms.Label();
            this.txtBegin = new System.Windows.Forms.TextBox();
            this.lblEnd = new System.Windows.Forms.Label();
            this.txtEnd = new System.Windows.Forms.TextBox();
            this.lblType = new System.Windows.Forms.Label();
            this.cboType = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudCol)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRow)).BeginInit();
            this.SuspendLayout();
            // 
            // lblCol
            // 
            this.lblCol.AutoSize = true;
            this.lblCol.Location = new System.Drawing.Point(20, 22);
            this.lblCol.Name = "lblCol";
            this.lblCol.Text = "科目名称所在列：";
            // 
            // nudCol
            // 
            this.nudCol.Location = new System.Drawing.Point(150, 18);
            this.nudCol.Maximum = new decimal(new int[] { 16384, 0, 0, 0 });
            this.nudCol.Name = "nudCol";
            this.nudCol.Size = new System.Drawing.Size(120, 21);
            this.nudCol.TabIndex = 0;
            // 
            // lblRow
            // 
            this.lblRow.AutoSize = true;
            this.lblRow.Location = new System.Drawing.Point(20, 52);
            this.lblRow.Name = "lblRow";
            this.lblRow.Text = "科目名称所在行：";
            // 
            // nudRow
            // 
            this.nudRow.Location = new System.Drawing.Point(150, 48);
            this.nudRow.Maximum = new decimal(new int[] { 1048576, 0, 0, 0 });
            this.nudRow.Name = "nudRow";
            this.nudRow.Size = new System.Drawing.Size(120, 21);
            this.nudRow.TabIndex = 1;
            // 
            // lblBegin
            // 
            this.lblBegin.AutoSize = true;
            this.lblBegin.Location = new System.Drawing.Point(20, 82);
            this.lblBegin.Name = "lblBegin";
            this.lblBegin.Text = "开始期间(YYYYMM)：";
            // 
            // txtBegin
            // 
            this.txtBegin.Location = new System.Drawing.Point(150, 78);
            this.txtBegin.Name = "txtBegin";
            this.txtBegin.Size = new System.Drawing.Size(120, 21);
            this.txtBegin.TabIndex = 2;
            // 
            // lblEnd
            // 
            this.lblEnd.AutoSize = true;
            this.lblEnd.Location = new System.Drawing.Point(20, 112);
            this.lblEnd.Name = "lblEnd";
            this.lblEnd.Text = "结束期间(YYYYMM)：";
            // 
            // txtEnd
            // 
            this.txtEnd.Location = new System.Drawing.Point(150, 108);
            this.txtEnd.Name = "txtEnd";
            this.txtEnd.Size = new System.Drawing.Size(120, 21);
            this.txtEnd.TabIndex = 3;
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            this.lblType.Location = new System.Drawing.Point(20, 142);
            this.lblType.Name = "lblType";
            this.lblType.Text = "数据类型：";
            // 
            // cboType
            // 
            this.cboType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboType.Items.AddRange(new object[] { "期初余额", "期末余额", "借方发生额", "贷方发生额" });
            this.cboType.Location = new System.Drawing.Point(150, 138);
            this.cboType.Name = "cboType";
            this.cboType.Size = new System.Drawing.Size(120, 20);
            this.cboType.TabIndex = 4;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(114, 178);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(195, 178);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FormSubjectData
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(294, 221);
            this.Controls.Add(this.lblCol);
            this.Controls.Add(this.nudCol);
            this.Controls.Add(this.lblRow);
            this.Controls.Add(this.nudRow);
            this.Controls.Add(this.lblBegin);
            this.Controls.Add(this.txtBegin);
            this.Controls.Add(this.lblEnd);
            this.Controls.Add(this.txtEnd);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.cboType);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSubjectData";
            this.Text = "科目数据";
            ((System.ComponentModel.ISupportInitialize)(this.nudCol)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRow)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblCol;
        private System.Windows.Forms.NumericUpDown nudCol;
        private System.Windows.Forms.Label lblRow;
        private System.Windows.Forms.NumericUpDown nudRow;
        private System.Windows.Forms.Label lblBegin;
        private System.Windows.Forms.TextBox txtBegin;
        private System.Windows.Forms.Label lblEnd;
        private System.Windows.Forms.TextBox txtEnd;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.ComboBox cboType;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
