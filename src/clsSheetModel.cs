namespace MiroLin
{
    /// <summary>
    /// 底稿目录中一张工作表的信息
    /// </summary>
    public class clsSheetModel
    {
        /// <summary>
        /// 工作表名称
        /// </summary>
        public string m_strSheetName;
        /// <summary>
        /// 是否编号（编号、不编号、同上编号）
        /// </summary>
        public string m_strIsCode;
        /// <summary>
        /// 手工编号
        /// </summary>
        public string m_strCodebySg;
    }
}
