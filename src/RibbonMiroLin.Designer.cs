namespace MiroLin
{
    partial class RibbonMiroLin
    {
        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.tab1 = this.Factory.CreateRibbonTab();
            this.group1 = this.Factory.CreateRibbonGroup();
            this.button1 = this.Factory.CreateRibbonButton();
            this.button2 = this.Factory.CreateRibbonButton();
            this.button10 = this.Factory.CreateRibbonButton();
            this.menu3 = this.Factory.CreateRibbonMenu();
            this.button45 = this.Factory.CreateRibbonButton();
            this.group2 = this.Factory.CreateRibbonGroup();
            this.button11 = this.Factory.CreateRibbonButton();
            this.button12 = this.Factory.CreateRibbonButton();
            this.menu4 = this.Factory.CreateRibbonMenu();
            this.button18 = this.Factory.CreateRibbonButton();
            this.button14 = this.Factory.CreateRibbonButton();
            this.btnDgxx = this.Factory.CreateRibbonButton();
            this.btn_JZXCS = this.Factory.CreateRibbonButton();
            this.group3 = this.Factory.CreateRibbonGroup();
            this.btn_SetData_col = this.Factory.CreateRibbonButton();
            this.btn_SetData_cell = this.Factory.CreateRibbonButton();
            this.menu5 = this.Factory.CreateRibbonMenu();
            this.btn_InsertSubject = this.Factory.CreateRibbonButton();
            this.btn_SubData = this.Factory.CreateRibbonButton();
            this.group4 = this.Factory.CreateRibbonGroup();
            this.button5 = this.Factory.CreateRibbonButton();
            this.button6 = this.Factory.CreateRibbonButton();
            this.button7 = this.Factory.CreateRibbonButton();
            this.button8 = this.Factory.CreateRibbonButton();
            this.menu1 = this.Factory.CreateRibbonMenu();
            this.button3 = this.Factory.CreateRibbonButton();
            this.button4 = this.Factory.CreateRibbonButton();
            this.button9 = this.Factory.CreateRibbonButton();
            this.group5 = this.Factory.CreateRibbonGroup();
            this.button16 = this.Factory.CreateRibbonButton();
            this.button17 = this.Factory.CreateRibbonButton();
            this.group6 = this.Factory.CreateRibbonGroup();
            this.button19 = this.Factory.CreateRibbonButton();
            this.button20 = this.Factory.CreateRibbonButton();
            this.button21 = this.Factory.CreateRibbonButton();
            this.group7 = this.Factory.CreateRibbonGroup();
            this.button22 = this.Factory.CreateRibbonButton();
            this.button23 = this.Factory.CreateRibbonButton();
            this.button24 = this.Factory.CreateRibbonButton();
            this.group8 = this.Factory.CreateRibbonGroup();
            this.button25 = this.Factory.CreateRibbonButton();
            this.button26 = this.Factory.CreateRibbonButton();
            this.button27 = this.Factory.CreateRibbonButton();
            this.button28 = this.Factory.CreateRibbonButton();
            this.button29 = this.Factory.CreateRibbonButton();
            this.button30 = this.Factory.CreateRibbonButton();
            this.button31 = this.Factory.CreateRibbonButton();
            this.button32 = this.Factory.CreateRibbonButton();
            this.button33 = this.Factory.CreateRibbonButton();
            this.group9 = this.Factory.CreateRibbonGroup();
            this.button34 = this.Factory.CreateRibbonButton();
            this.button37 = this.Factory.CreateRibbonButton();
            this.button39 = this.Factory.CreateRibbonButton();
            this.group11 = this.Factory.CreateRibbonGroup();
            this.button40 = this.Factory.CreateRibbonButton();
            this.button41 = this.Factory.CreateRibbonButton();
            this.button42 = this.Factory.CreateRibbonButton();
            this.menu2 = this.Factory.CreateRibbonMenu();
            this.button43 = this.Factory.CreateRibbonButton();
            this.button44 = this.Factory.CreateRibbonButton();
            // 
            // tab1
            // 
            this.tab1.Groups.Add(this.group1);
            this.tab1.Groups.Add(this.group2);
            this.tab1.Groups.Add(this.group3);
            this.tab1.Groups.Add(this.group4);
            this.tab1.Groups.Add(this.group5);
            this.tab1.Groups.Add(this.group6);
            this.tab1.Groups.Add(this.group7);
            this.tab1.Groups.Add(this.group8);
            this.tab1.Groups.Add(this.group9);
            this.tab1.Groups.Add(this.group11);
            this.tab1.Name = "tab1";
            // 
            // group1
            // 
            this.group1.Items.Add(this.button1);
            this.group1.Items.Add(this.button2);
            this.group1.Items.Add(this.button10);
            this.group1.Items.Add(this.menu3);
            this.group1.Label = "底稿目录";
            this.group1.Name = "group1";
            // 
            // button1
            // 
            this.button1.Label = "刷新目录";
            this.button1.Name = "button1";
            this.button1.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Label = "新增工作表";
            this.button2.Name = "button2";
            this.button2.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button2_Click);
            // 
            // button10
            // 
            this.button10.Label = "隐藏工作表";
            this.button10.Name = "button10";
            this.button10.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button10_Click);
            // 
            // menu3
            // 
            this.menu3.Items.Add(this.button45);
            this.menu3.Label = "目录";
            this.menu3.Name = "menu3";
            // 
            // button45
            // 
            this.button45.Label = "刷新可见目录";
            this.button45.Name = "button45";
            this.button45.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button45_Click);
            // 
            // group2
            // 
            this.group2.Items.Add(this.button11);
            this.group2.Items.Add(this.button12);
            this.group2.Items.Add(this.menu4);
            this.group2.Items.Add(this.btn_JZXCS);
            this.group2.Label = "数据刷新";
            this.group2.Name = "group2";
            // 
            // button11
            // 
            this.button11.Label = "刷新本表";
            this.button11.Name = "button11";
            this.button11.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button11_Click);
            // 
            // button12
            // 
            this.button12.Label = "刷新底稿";
            this.button12.Name = "button12";
            this.button12.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button12_Click);
            // 
            // menu4
            // 
            this.menu4.Items.Add(this.button18);
            this.menu4.Items.Add(this.button14);
            this.menu4.Items.Add(this.btnDgxx);
            this.menu4.Label = "更多刷新";
            this.menu4.Name = "menu4";
            // 
            // button18
            // 
            this.button18.Label = "批量刷新";
            this.button18.Name = "button18";
            this.button18.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button18_Click);
            // 
            // button14
            // 
            this.button14.Label = "刷新标题";
            this.button14.Name = "button14";
            this.button14.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button14_Click);
            // 
            // btnDgxx
            // 
            this.btnDgxx.Label = "刷新底稿须知";
            this.btnDgxx.Name = "btnDgxx";
            this.btnDgxx.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnDgxx_Click);
            // 
            // btn_JZXCS
            // 
            this.btn_JZXCS.Label = "截止性测试";
            this.btn_JZXCS.Name = "btn_JZXCS";
            this.btn_JZXCS.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btn_JZXCS_Click);
            // 
            // group3
            // 
            this.group3.Items.Add(this.btn_SetData_col);
            this.group3.Items.Add(this.btn_SetData_cell);
            this.group3.Items.Add(this.menu5);
            this.group3.Label = "取数设置";
            this.group3.Name = "group3";
            // 
            // btn_SetData_col
            // 
            this.btn_SetData_col.Label = "列取数设置";
            this.btn_SetData_col.Name = "btn_SetData_col";
            this.btn_SetData_col.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btn_SetData_col_Click);
            // 
            // btn_SetData_cell
            // 
            this.btn_SetData_cell.Label = "报表取数设置";
            this.btn_SetData_cell.Name = "btn_SetData_cell";
            this.btn_SetData_cell.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btn_SetData_cell_Click);
            // 
            // menu5
            // 
            this.menu5.Items.Add(this.btn_InsertSubject);
            this.menu5.Items.Add(this.btn_SubData);
            this.menu5.Label = "科目取数";
            this.menu5.Name = "menu5";
            // 
            // btn_InsertSubject
            // 
            this.btn_InsertSubject.Label = "插入科目";
            this.btn_InsertSubject.Name = "btn_InsertSubject";
            this.btn_InsertSubject.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btn_InsertSubject_Click);
            // 
            // btn_SubData
            // 
            this.btn_SubData.Label = "科目数据";
            this.btn_SubData.Name = "btn_SubData";
            this.btn_SubData.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btn_SubData_Click);
            // 
            // group4
            // 
            this.group4.Items.Add(this.button5);
            this.group4.Items.Add(this.button6);
            this.group4.Items.Add(this.button7);
            this.group4.Items.Add(this.button8);
            this.group4.Items.Add(this.menu1);
            this.group4.Label = "内部控制";
            this.group4.Name = "group4";
            // 
            // button5
            // 
            this.button5.Label = "控制测试";
            this.button5.Name = "button5";
            this.button5.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button5_Click);
            // 
            // button6
            // 
            this.button6.Label = "穿行测试";
            this.button6.Name = "button6";
            this.button6.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button6_Click);
            // 
            // button7
            // 
            this.button7.Label = "控制评价";
            this.button7.Name = "button7";
            this.button7.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button7_Click);
            // 
            // button8
            // 
            this.button8.Label = "风险评估";
            this.button8.Name = "button8";
            this.button8.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button8_Click);
            // 
            // menu1
            // 
            this.menu1.Items.Add(this.button3);
            this.menu1.Items.Add(this.button4);
            this.menu1.Items.Add(this.button9);
            this.menu1.Label = "控制事项";
            this.menu1.Name = "menu1";
            // 
            // button3
            // 
            this.button3.Label = "控制缺陷";
            this.button3.Name = "button3";
            this.button3.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button3_Click);
            // 
            // button4
            // 
            this.button4.Label = "控制例外";
            this.button4.Name = "button4";
            this.button4.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button4_Click);
            // 
            // button9
            // 
            this.button9.Label = "重要事项";
            this.button9.Name = "button9";
            this.button9.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button9_Click);
            // 
            // group5
            // 
            this.group5.Items.Add(this.button16);
            this.group5.Items.Add(this.button17);
            this.group5.Label = "试算";
            this.group5.Name = "group5";
            // 
            // button16
            // 
            this.button16.Label = "试算平衡";
            this.button16.Name = "button16";
            this.button16.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button16_Click);
            // 
            // button17
            // 
            this.button17.Label = "调整分录";
            this.button17.Name = "button17";
            this.button17.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button17_Click);
            // 
            // group6
            // 
            this.group6.Items.Add(this.button19);
            this.group6.Items.Add(this.button20);
            this.group6.Items.Add(this.button21);
            this.group6.Label = "抽凭";
            this.group6.Name = "group6";
            // 
            // button19
            // 
            this.button19.Label = "抽凭";
            this.button19.Name = "button19";
            this.button19.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button19_Click);
            // 
            // button20
            // 
            this.button20.Label = "抽凭审核";
            this.button20.Name = "button20";
            this.button20.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button20_Click);
            // 
            // button21
            // 
            this.button21.Label = "查找抽凭日记账";
            this.button21.Name = "button21";
            this.button21.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button21_Click);
            // 
            // group7
            // 
            this.group7.Items.Add(this.button22);
            this.group7.Items.Add(this.button23);
            this.group7.Items.Add(this.button24);
            this.group7.Label = "替代测试";
            this.group7.Name = "group7";
            // 
            // button22
            // 
            this.button22.Label = "替代测试表";
            this.button22.Name = "button22";
            this.button22.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button22_Click);
            // 
            // button23
            // 
            this.button23.Label = "替代测试";
            this.button23.Name = "button23";
            this.button23.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button23_Click);
            // 
            // button24
            // 
            this.button24.Label = "查看凭证";
            this.button24.Name = "button24";
            this.button24.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button24_Click);
            // 
            // group8
            // 
            this.group8.Items.Add(this.button25);
            this.group8.Items.Add(this.button26);
            this.group8.Items.Add(this.button27);
            this.group8.Items.Add(this.button28);
            this.group8.Items.Add(this.button29);
            this.group8.Items.Add(this.button30);
            this.group8.Items.Add(this.button31);
            this.group8.Items.Add(this.button32);
            this.group8.Items.Add(this.button33);
            this.group8.Label = "审计记录";
            this.group8.Name = "group8";
            // 
            // button25
            // 
            this.button25.Label = "审计说明";
            this.button25.Name = "button25";
            this.button25.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button25_Click);
            // 
            // button26
            // 
            this.button26.Label = "审计结论";
            this.button26.Name = "button26";
            this.button26.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button26_Click);
            // 
            // button27
            // 
            this.button27.Label = "审计标识";
            this.button27.Name = "button27";
            this.button27.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button27_Click);
            // 
            // button28
            // 
            this.button28.Label = "附件";
            this.button28.Name = "button28";
            this.button28.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button28_Click);
            // 
            // button29
            // 
            this.button29.Label = "底稿信息";
            this.button29.Name = "button29";
            this.button29.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button29_Click);
            // 
            // button30
            // 
            this.button30.Label = "审计备忘";
            this.button30.Name = "button30";
            this.button30.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button30_Click);
            // 
            // button31
            // 
            this.button31.Label = "引用附件";
            this.button31.Name = "button31";
            this.button31.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button31_Click);
            // 
            // button32
            // 
            this.button32.Label = "引用底稿";
            this.button32.Name = "button32";
            this.button32.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button32_Click);
            // 
            // button33
            // 
            this.button33.Label = "取数检查";
            this.button33.Name = "button33";
            this.button33.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button33_Click);
            // 
            // group9
            // 
            this.group9.Items.Add(this.button34);
            this.group9.Items.Add(this.button37);
            this.group9.Items.Add(this.button39);
            this.group9.Label = "工具";
            this.group9.Name = "group9";
            // 
            // button34
            // 
            this.button34.Label = "公共样式";
            this.button34.Name = "button34";
            this.button34.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button34_Click);
            // 
            // button37
            // 
            this.button37.Label = "打印";
            this.button37.Name = "button37";
            this.button37.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button37_Click);
            // 
            // button39
            // 
            this.button39.Label = "帮助";
            this.button39.Name = "button39";
            // 
            // group11
            // 
            this.group11.Items.Add(this.button40);
            this.group11.Items.Add(this.button41);
            this.group11.Items.Add(this.button42);
            this.group11.Items.Add(this.menu2);
            this.group11.Label = "函证";
            this.group11.Name = "group11";
            // 
            // button40
            // 
            this.button40.Label = "函证";
            this.button40.Name = "button40";
            this.button40.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button40_Click);
            // 
            // button41
            // 
            this.button41.Label = "函证汇总";
            this.button41.Name = "button41";
            this.button41.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button41_Click);
            // 
            // button42
            // 
            this.button42.Label = "抽凭查看";
            this.button42.Name = "button42";
            this.button42.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button42_Click);
            // 
            // menu2
            // 
            this.menu2.Items.Add(this.button43);
            this.menu2.Items.Add(this.button44);
            this.menu2.Label = "报告";
            this.menu2.Name = "menu2";
            // 
            // button43
            // 
            this.button43.Label = "审计报告";
            this.button43.Name = "button43";
            this.button43.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button43_Click);
            // 
            // button44
            // 
            this.button44.Label = "管理建议书";
            this.button44.Name = "button44";
            this.button44.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button44_Click);
            // 
            // RibbonMiroLin
            // 
            this.Name = "RibbonMiroLin";
            this.Tabs.Add(this.tab1);
            this.Load += new Microsoft.Office.Tools.Ribbon.RibbonUIEventHandler(this.RibbonMiroLin_Load);
        }

        #endregion

        internal Microsoft.Office.Tools.Ribbon.RibbonTab tab1;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btn_JZXCS;
    }
}
