namespace MiroLin
{
    partial class frm_ExcelGetData_Col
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
            this.lblTable = new System.Windows.Forms.Label();
            this.cmbTable = new System.Windows.Forms.ComboBox();
            this.lblCols = new System.Windows.Forms.Label();
            this.lstCols = new System.Windows.Forms.ListBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.lblSelCols = new System.Windows.Forms.Label();
            this.lstSelCols = new System.Windows.Forms.ListBox();
            this.lblSubject = new System.Windows.Forms.Label();
            this.chkAllSub = new System.Windows.Forms.CheckBox();
            this.clbSubject = new System.Windows.Forms.CheckedListBox();
            this.lblJiCi = new System.Windows.Forms.Label();
            this.cmbJiCi = new System.Windows.Forms.ComboBox();
            this.lblMon = new System.Windows.Forms.Label();
            this.cmbSMon = new System.Windows.Forms.ComboBox();
            this.lblTo = new System.Windows.Forms.Label();
            this.cmbEMon = new System.Windows.Forms.ComboBox();
            this.lblYear = new System.Windows.Forms.Label();
            this.cmbYear = new System.Windows.Forms.ComboBox();
            this.lblXZHType = new System.Windows.Forms.Label();
            this.cmbXZHType = new System.Windows.Forms.ComboBox();
            this.chkZDCH = new System.Windows.Forms.CheckBox();
            this.chkJHHL = new System.Windows.Forms.CheckBox();
            this.chkNotNull = new System.Windows.Forms.CheckBox();
            this.chkCRBT = new System.Windows.Forms.CheckBox();
            this.chkFSE = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTable
            // 
            this.lblTable.AutoSize = true;
            this.lblTable.Location = new System.Drawing.Point(12, 15);
            this.lblTable.Name = "lblTable";
            this.lblTable.Size = new System.Drawing.Size(29, 12);
            this.lblTable.TabIndex = 0;
            this.lblTable.Text = "表名";
            // 
            // cmbTable
            // 
            this.cmbTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTable.FormattingEnabled = true;
            this.cmbTable.Items.AddRange(new object[] {
            "审定表",
            "余额表",
            "抽凭列表",
            "询证函汇总表"});
            this.cmbTable.Location = new System.Drawing.Point(50, 12);
            this.cmbTable.Name = "cmbTable";
            this.cmbTable.Size = new System.Drawing.Size(150, 20);
            this.cmbTable.TabIndex = 1;
            this.cmbTable.SelectedIndexChanged += new System.EventHandler(this.cmbTable_SelectedIndexChanged);
            // 
            // lblCols
            // 
            this.lblCols.AutoSize = true;
            this.lblCols.Location = new System.Drawing.Point(12, 45);
            this.lblCols.Name = "lblCols";
            this.lblCols.Size = new System.Drawing.Size(41, 12);
            this.lblCols.TabIndex = 2;
            this.lblCols.Text = "可选列";
            // 
            // lstCols
            // 
            this.lstCols.FormattingEnabled = true;
            this.lstCols.Location = new System.Drawing.Point(12, 63);
            this.lstCols.Name = "lstCols";
            this.lstCols.Size = new System.Drawing.Size(150, 208);
            this.lstCols.TabIndex = 3;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(170, 120);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(35, 23);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.Text = ">";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(170, 155);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(35, 23);
            this.btnRemove.TabIndex = 5;
            this.btnRemove.Text = "<";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // lblSelCols
            // 
            this.lblSelCols.AutoSize = true;
            this.lblSelCols.Location = new System.Drawing.Point(212, 45);
            this.lblSelCols.Name = "lblSelCols";
            this.lblSelCols.Size = new System.Drawing.Size(41, 12);
            this.lblSelCols.TabIndex = 6;
            this.lblSelCols.Text = "已选列";
            // 
            // lstSelCols
            // 
            this.lstSelCols.FormattingEnabled = true;
            this.lstSelCols.Location = new System.Drawing.Point(212, 63);
            this.lstSelCols.Name = "lstSelCols";
            this.lstSelCols.Size = new System.Drawing.Size(150, 208);
            this.lstSelCols.TabIndex = 7;
            // 
            // lblSubject
            // 
            this.lblSubject.AutoSize = true;
            this.lblSubject.Location = new System.Drawing.Point(378, 45);
            this.lblSubject.Name = "lblSubject";
            this.lblSubject.Size = new System.Drawing.Size(29, 12);
            this.lblSubject.TabIndex = 8;
            this.lblSubject.Text = "科目";
            // 
            // chkAllSub
            // 
            this.chkAllSub.AutoSize = true;
            this.chkAllSub.Location = new System.Drawing.Point(470, 43);
            this.chkAllSub.Name = "chkAllSub";
            this.chkAllSub.Size = new System.Drawing.Size(72, 16);
            this.chkAllSub.TabIndex = 9;
            this.chkAllSub.Text = "全部科目";
            this.chkAllSub.UseVisualStyleBackColor = true;
            // 
            // clbSubject
            // 
            this.clbSubject.CheckOnClick = true;
            this.clbSubject.FormattingEnabled = true;
            this.clbSubject.Location = new System.Drawing.Point(378, 63);
            this.clbSubject.Name = "clbSubject";
            this.clbSubject.Size = new System.Drawing.Size(200, 212);
            this.clbSubject.TabIndex = 10;
            // 
            // lblJiCi
            // 
            this.lblJiCi.AutoSize = true;
            this.lblJiCi.Location = new System.Drawing.Point(12, 290);
            this.lblJiCi.Name = "lblJiCi";
            this.lblJiCi.Size = new System.Drawing.Size(29, 12);
            this.lblJiCi.TabIndex = 11;
            this.lblJiCi.Text = "级次";
            // 
            // cmbJiCi
            // 
            this.cmbJiCi.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbJiCi.FormattingEnabled = true;
            this.cmbJiCi.Location = new System.Drawing.Point(50, 287);
            this.cmbJiCi.Name = "cmbJiCi";
            this.cmbJiCi.Size = new System.Drawing.Size(110, 20);
            this.cmbJiCi.TabIndex = 12;
            // 
            // lblMon
            // 
            this.lblMon.AutoSize = true;
            this.lblMon.Location = new System.Drawing.Point(180, 290);
            this.lblMon.Name = "lblMon";
            this.lblMon.Size = new System.Drawing.Size(29, 12);
            this.lblMon.TabIndex = 13;
            this.lblMon.Text = "月份";
            // 
            // cmbSMon
            // 
            this.cmbSMon.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSMon.FormattingEnabled = true;
            this.cmbSMon.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10",
            "11",
            "12"});
            this.cmbSMon.Location = new System.Drawing.Point(218, 287);
            this.cmbSMon.Name = "cmbSMon";
            this.cmbSMon.Size = new System.Drawing.Size(50, 20);
            this.cmbSMon.TabIndex = 14;
            // 
            // lblTo
            // 
            this.lblTo.AutoSize = true;
            this.lblTo.Location = new System.Drawing.Point(274, 290);
            this.lblTo.Name = "lblTo";
            this.lblTo.Size = new System.Drawing.Size(17, 12);
            this.lblTo.TabIndex = 15;
            this.lblTo.Text = "至";
            // 
            // cmbEMon
            // 
            this.cmbEMon.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEMon.FormattingEnabled = true;
            this.cmbEMon.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10",
            "11",
            "12"});
            this.cmbEMon.Location = new System.Drawing.Point(292, 287);
            this.cmbEMon.Name = "cmbEMon";
            this.cmbEMon.Size = new System.Drawing.Size(50, 20);
            this.cmbEMon.TabIndex = 16;
            // 
            // lblYear
            // 
            this.lblYear.AutoSize = true;
            this.lblYear.Location = new System.Drawing.Point(378, 290);
            this.lblYear.Name = "lblYear";
            this.lblYear.Size = new System.Drawing.Size(29, 12);
            this.lblYear.TabIndex = 17;
            this.lblYear.Text = "年度";
            // 
            // cmbYear
            // 
            this.cmbYear.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbYear.FormattingEnabled = true;
            this.cmbYear.Items.AddRange(new object[] {
            "上四年",
            "上三年",
            "上二年",
            "上一年",
            "本年",
            "下一年",
            "下二年",
            "下三年",
            "下四年"});
            this.cmbYear.Location = new System.Drawing.Point(416, 287);
            this.cmbYear.Name = "cmbYear";
            this.cmbYear.Size = new System.Drawing.Size(110, 20);
            this.cmbYear.TabIndex = 18;
            // 
            // lblXZHType
            // 
            this.lblXZHType.AutoSize = true;
            this.lblXZHType.Location = new System.Drawing.Point(12, 322);
            this.lblXZHType.Name = "lblXZHType";
            this.lblXZHType.Size = new System.Drawing.Size(65, 12);
            this.lblXZHType.TabIndex = 19;
            this.lblXZHType.Text = "询证函类型";
            // 
            // cmbXZHType
            // 
            this.cmbXZHType.FormattingEnabled = true;
            this.cmbXZHType.Location = new System.Drawing.Point(86, 319);
            this.cmbXZHType.Name = "cmbXZHType";
            this.cmbXZHType.Size = new System.Drawing.Size(180, 20);
            this.cmbXZHType.TabIndex = 20;
            // 
            // chkZDCH
            // 
            this.chkZDCH.AutoSize = true;
            this.chkZDCH.Location = new System.Drawing.Point(12, 355);
            this.chkZDCH.Name = "chkZDCH";
            this.chkZDCH.Size = new System.Drawing.Size(72, 16);
            this.chkZDCH.TabIndex = 21;
            this.chkZDCH.Text = "自动插行";
            this.chkZDCH.UseVisualStyleBackColor = true;
            // 
            // chkJHHL
            // 
            this.chkJHHL.AutoSize = true;
            this.chkJHHL.Location = new System.Drawing.Point(100, 355);
            this.chkJHHL.Name = "chkJHHL";
            this.chkJHHL.Size = new System.Drawing.Size(72, 16);
            this.chkJHHL.TabIndex = 22;
            this.chkJHHL.Text = "交换行列";
            this.chkJHHL.UseVisualStyleBackColor = true;
            // 
            // chkNotNull
            // 
            this.chkNotNull.AutoSize = true;
            this.chkNotNull.Location = new System.Drawing.Point(188, 355);
            this.chkNotNull.Name = "chkNotNull";
            this.chkNotNull.Size = new System.Drawing.Size(72, 16);
            this.chkNotNull.TabIndex = 23;
            this.chkNotNull.Text = "零值过滤";
            this.chkNotNull.UseVisualStyleBackColor = true;
            // 
            // chkCRBT
            // 
            this.chkCRBT.AutoSize = true;
            this.chkCRBT.Location = new System.Drawing.Point(276, 355);
            this.chkCRBT.Name = "chkCRBT";
            this.chkCRBT.Size = new System.Drawing.Size(72, 16);
            this.chkCRBT.TabIndex = 24;
            this.chkCRBT.Text = "插入表头";
            this.chkCRBT.UseVisualStyleBackColor = true;
            // 
            // chkFSE
            // 
            this.chkFSE.AutoSize = true;
            this.chkFSE.Location = new System.Drawing.Point(364, 355);
            this.chkFSE.Name = "chkFSE";
            this.chkFSE.Size = new System.Drawing.Size(60, 16);
            this.chkFSE.TabIndex = 25;
            this.chkFSE.Text = "发生额";
            this.chkFSE.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(412, 390);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 28);
            this.btnOK.TabIndex = 26;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(503, 390);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 28);
            this.btnCancel.TabIndex = 27;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // frm_ExcelGetData_Col
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(590, 430);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.chkFSE);
            this.Controls.Add(this.chkCRBT);
            this.Controls.Add(this.chkNotNull);
            this.Controls.Add(this.chkJHHL);
            this.Controls.Add(this.chkZDCH);
            this.Controls.Add(this.cmbXZHType);
            this.Controls.Add(this.lblXZHType);
            this.Controls.Add(this.cmbYear);
            this.Controls.Add(this.lblYear);
            this.Controls.Add(this.cmbEMon);
            this.Controls.Add(this.lblTo);
            this.Controls.Add(this.cmbSMon);
            this.Controls.Add(this.lblMon);
            this.Controls.Add(this.cmbJiCi);
            this.Controls.Add(this.lblJiCi);
            this.Controls.Add(this.clbSubject);
            this.Controls.Add(this.chkAllSub);
            this.Controls.Add(this.lblSubject);
            this.Controls.Add(this.lstSelCols);
            this.Controls.Add(this.lblSelCols);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lstCols);
            this.Controls.Add(this.lblCols);
            this.Controls.Add(this.cmbTable);
            this.Controls.Add(this.lblTable);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frm_ExcelGetData_Col";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "列取数设置";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblTable;
        private System.Windows.Forms.ComboBox cmbTable;
        private System.Windows.Forms.Label lblCols;
        private System.Windows.Forms.ListBox lstCols;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Label lblSelCols;
        private System.Windows.Forms.ListBox lstSelCols;
        private System.Windows.Forms.Label lblSubject;
        private System.Windows.Forms.CheckBox chkAllSub;
        private System.Windows.Forms.CheckedListBox clbSubject;
        private System.Windows.Forms.Label lblJiCi;
        private System.Windows.Forms.ComboBox cmbJiCi;
        private System.Windows.Forms.Label lblMon;
        private System.Windows.Forms.ComboBox cmbSMon;
        private System.Windows.Forms.Label lblTo;
        private System.Windows.Forms.ComboBox cmbEMon;
        private System.Windows.Forms.Label lblYear;
        private System.Windows.Forms.ComboBox cmbYear;
        private System.Windows.Forms.Label lblXZHType;
        private System.Windows.Forms.ComboBox cmbXZHType;
        private System.Windows.Forms.CheckBox chkZDCH;
        private System.Windows.Forms.CheckBox chkJHHL;
        private System.Windows.Forms.CheckBox chkNotNull;
        private System.Windows.Forms.CheckBox chkCRBT;
        private System.Windows.Forms.CheckBox chkFSE;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
