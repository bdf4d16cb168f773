/*
 * Groups five text formats, LOGO, Title, Message, Blank and Sheet, each a FontStyle holding a font
 * name, size and row height. This FontStyle is declared in namespace MiroLin, so inside that
 * namespace it takes precedence over the System.Drawing.FontStyle imported by the using directive,
 * and the name always means this class here.
 */
using System.Drawing;

namespace MiroLin
{
    /// <summary>
    /// All five properties start null; a FontStyle must be created and assigned before its values
    /// can be read.
    /// </summary>
    public class StyleModel
    {
        /// <summary>
        /// LOGO室内文字的格式
        /// </summary>
        private FontStyle _LOGO;

        /// <summary>
        /// LOGO室内文字的格式
        /// </summary>
        public FontStyle LOGO
        {
            get { return _LOGO; }
            set { _LOGO = value; }
        }
        /// <summary>
        /// 标题格式
        /// </summary>
        private FontStyle _Title;
        
        /// <summary>
        /// 标题格式
        /// </summary>
        public FontStyle Title
        {
            get { return _Title; }
            set { _Title = value; }
        }
        /// <summary>
        /// 信息格式
        /// </summary>
        private FontStyle _Message;

        /// <summary>
        /// 信息格式
        /// </summary>
        public FontStyle Message
        {
            get { return _Message; }
            set { _Message = value; }
        }
        /// <summary>
        /// 留白格式
        /// </summary>
        private FontStyle _Blank;

        /// <summary>
        /// 留白格式
        /// </summary>
        public FontStyle Blank
        {
            get { return _Blank; }
            set { _Blank = value; }
        }
        /// <summary>
        /// 表格格式
        /// </summary>
        private FontStyle _Sheet;

        /// <summary>
        /// 表格格式
        /// </summary>
        public FontStyle Sheet
        {
            get { return _Sheet; }
            set { _Sheet = value; }
        }
    }

    public class FontStyle
    {
        #region 全局变量
        private string _Name;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        private int _Size;

        public int Size
        {
            get { return _Size; }
            set { _Size = value; }
        }
        private int _Height;
        /// <summary>
        /// 行高
        /// </summary>
        public int Height
        {
            get { return _Height; }
            set { _Height = value; }
        }
        #endregion
        #region 构造函数
        /// <summary>
        /// Only name and size are set, so Height stays 0.
        /// </summary>
        public FontStyle(string name, int size)
        {
            SetAllValue(name, size);
        }
        public FontStyle(string name, int size, int height)
        {
            SetAllValue(name, size, height);
        }
        /// <summary>
        /// Name stays null and Size and Height stay 0 until they are set.
        /// </summary>
        public FontStyle() { }
        #endregion
        #region 自定义函数
        /// <summary>
        /// Changes name and size only; any Height set earlier is kept.
        /// </summary>
        public void SetAllValue(string name, int size)
        {
            this.Name = name;
            this.Size = size;
        }
        public void SetAllValue(string name, int size, int height)
        {
            this.Name = name;
            this.Size = size;
            this.Height = height;
        }
        #endregion
    }
}
