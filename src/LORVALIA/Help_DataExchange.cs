/*
 * Plain data holders: a class id paired with a column name, a bag of query settings plus a result
 * array, a display-name-to-field-name pair, and a subject record. None of them has behaviour
 * beyond storing values. model_colGetData_Where refers to Model_subject through three lists, and
 * its settings start at -1 for integers and empty strings for text.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace MiroLin.LORVALIA
{
    public class Model_ClassValue
    {
        private string _classid;
        /// <summary>
        /// 子分类模块数据转出需要用的ID
        /// </summary>
        public string classid
        {
            get { return _classid; }
            set { _classid = value; }
        }
        private string _colName;
        /// <summary>
        /// 列名
        /// </summary>
        public string colName
        {
            get { return _colName; }
            set { _colName = value; }
        }
    }

    /// <summary>
    /// Collects the settings of one data query together with its result, so a single object can be
    /// handed between the code that fills it and the code that reads it.
    /// </summary>
    public class model_colGetData_Where
    {
        /// <summary>
        /// A rectangular object array; it stays null until some code assigns a result.
        /// </summary>
        public object[,] resultData;
        public string ZhangBiao = "";
        /// <summary>
        /// 被取列列名，必须要有[],如:[JE]
        /// </summary>
        public string[] ColNames =null;
        /// <summary>
        /// 被取列列名，必须要有'',如:'ZhaoYao'
        /// </summary>
        public string[] SubNames = null;
        /// <summary>
        /// 开始期间
        /// </summary>
        public int SMon = -1;
        /// <summary>
        /// 结束期间
        /// </summary>
        public int EMon = -1;
        public string JiCi = "";
        public string ZiDonChaHang = "";
        public string NotNullData = "";
        public string JHHL = "";
        public string CRBT = "";
        /// <summary>
        /// Starts at -1 like SMon, EMon, ActID and AcctCriterion, so any code that reads these must
        /// handle -1.
        /// </summary>
        public int year = -1;
        /// <summary>
        /// 总科目
        /// </summary>
        public string AllSub = "";
        /// <summary>
        /// 被选中的科目列表
        /// </summary>
        public System.Collections.Generic.List<Model_subject> list_DSub = null;
        /// <summary>
        /// list_DSub and list_Sub start null and must be created before anything is added to them.
        /// </summary>
        public System.Collections.Generic.List<Model_subject> list_Sub = null;
        /// <summary>
        /// 被选中的科目对应的资产类型代码（subcode），格式已转为SQL,如：'1002','1403'
        /// </summary>
        public System.Collections.Generic.List<Model_subject> list_SelSub_ast = new System.Collections.Generic.List<Model_subject>();
        public bool IncludeFSE = false;
        public string XZHType = "";
        /// <summary>
        /// 账套路径
        /// </summary>
        public string ActPath = "";
        /// <summary>
        /// 账套ID
        /// </summary>
        public int ActID = -1;
        /// <summary>
        /// 科目定义完整性标准
        /// </summary>
        public int AcctCriterion = -1;
    }

    /// <summary>
    /// Pairs the name shown for a column with the field name used for it in a data table.
    /// </summary>
    public class Model_ColNameAndEName
    {
        private string _Name;
        /// <summary>
        /// 列名称
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        private string _EName;
        /// <summary>
        /// 对应的数据表的字段名
        /// </summary>
        public string EName
        {
            get { return _EName; }
            set { _EName = value; }
        }
    }

    /// <summary>
    /// One subject record: long ids, a code string, a level, two display names and the two forms of
    /// a summed column name. Every member is a plain property over a private field with no checks,
    /// so any value, null included, is accepted.
    /// </summary>
    public class Model_subject
    {
        private long _Subjectid;
        public long Subjectid
        {
            get { return _Subjectid; }
            set { _Subjectid = value; }
        }
        private long _Moneyid;
        public long Moneyid
        {
            get { return _Moneyid; }
            set { _Moneyid = value; }
        }
        private long _Subtypeid;
        public long Subtypeid
        {
            get { return _Subtypeid; }
            set { _Subtypeid = value; }
        }
        private string _Subcode;
        public string Subcode
        {
            get { return _Subcode; }
            set { _Subcode = value; }
        }
        private int _Level;
        public int Level
        {
            get { return _Level; }
            set { _Level = value; }
        }
        /// <summary>
        /// Defaults to false, so a new subject is not an item until IsItem is set.
        /// </summary>
        private bool isItem = false;
        /// <summary>
        /// 是否为项目
        /// </summary>
        public bool IsItem
        {
            get
            {
                return isItem;
            }
            set
            {
                isItem = value;
            }
        }
        /// <summary>
        /// 中文名字
        /// </summary>
        private string _SubName;
        public string SubName
        {
            get { return _SubName; }
            set { _SubName = value; }
        }
        /// <summary>
        /// 全称
        /// </summary>
        private string _Suballname;
        public string Suballname
        {
            get { return _Suballname; }
            set { _Suballname = value; }
        }
        private string _sumCol;
        /// <summary>
        /// 被合计的列名中文
        /// </summary>
        public string sumCol
        {
            get { return _sumCol; }
            set { _sumCol = value; }
        }
        private string _sumColName;
        /// <summary>
        /// 被合计的列名对应的数据表名
        /// </summary>
        public string sumColName
        {
            get { return _sumColName; }
            set { _sumColName = value; }
        }
    }
}
