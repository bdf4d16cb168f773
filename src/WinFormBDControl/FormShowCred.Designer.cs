namespace WinFormBDControl
{
    partial class FormShowCred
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
            this.dgvCred = new System.Windows.Forms.DataGridView();
            this.colId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBillDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCredNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvItem = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCred)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvItem)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvCred
            // 
            this.dgvCred.AllowUserToAddRows = false;
            this.dgvCred.AllowUserToDeleteRows = false;
            this.dgvCred.AutoGenerateColumns = false;
            this.dgvCred.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colId,
            this.colBillDate,
            this.colName,
            this.colCredNo});
            this.dgvCred.Dock = System.Windows.Forms.DockStyle.Left;
            this.dgvCred.Location = new System.Drawing.Point(0, 0);
            this.dgvCred.MultiSelect = false;
            this.dgvCred.Name = "dgvCred";
            this.dgvCred.ReadOnly = true;
            this.dgvCred.RowHeadersVisible = false;
            this.dgvCred.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvCred.Size = new System.Drawing.Size(300, 400);
            this.dgvCred.TabIndex = 0;
            this.dgvCred.SelectionChanged += new System.EventHandler(this.dgvCred_SelectionChanged);
            // 
            // colId
            // 
            this.colId.DataPropertyName = "Id";
            this.colId.HeaderText = "序号";
            this.colId.Name = "colId";
            this.colId.Width = 50;
            // 
            // colBillDate
            // 
            this.colBillDate.DataPropertyName = "BillDate";
            this.colBillDate.HeaderText = "日期";
            this.colBillDate.Name = "colBillDate";
            this.colBillDate.Width = 100;
            // 
            // colName
            // 
            this.colName.DataPropertyName = "Name";
            this.colName.HeaderText = "凭证字";
            this.colName.Name = "colName";
            this.colName.Width = 70;
            // 
            // colCredNo
            // 
            this.colCredNo.DataPropertyName = "CredNo";
            this.colCredNo.HeaderText = "凭证号";
            this.colCredNo.Name = "colCredNo";
            this.colCredNo.Width = 70;
            // 
            // dgvItem
            // 
            this.dgvItem.AllowUserToAddRows = false;
            this.dgvItem.AllowUserToDeleteRows = false;
            this.dgvItem.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvItem.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvItem.Location = new System.Drawing.Point(300, 0);
            this.dgvItem.Name = "dgvItem";
            this.dgvItem.ReadOnly = true;
            this.dgvItem.RowHeadersVisible = false;
            this.dgvItem.Size = new System.Drawing.Size(500, 400);
            this.dgvItem.TabIndex = 1;
            // 
            // FormShowCred
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 400);
            this.Controls.Add(this.dgvItem);
            this.Controls.Add(this.dgvCred);
            this.Name = "FormShowCred";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "凭证查看";
            this.Load += new System.EventHandler(this.FormShowCred_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvCred)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvItem)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dgvCred;
        private System.Windows.Forms.DataGridViewTextBoxColumn colId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBillDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCredNo;
        private System.Windows.Forms.DataGridView dgvItem;
    }
}
