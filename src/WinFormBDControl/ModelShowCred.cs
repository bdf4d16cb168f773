namespace WinFormBDControl
{
    /// <summary>
    /// 检查表中的一张凭证
    /// </summary>
    public class ModelShowCred
    {
        /// <summary>序号</summary>
        public int Id { get; set; }
        /// <summary>凭证日期 yyyy-MM-dd</summary>
        public string BillDate { get; set; }
        /// <summary>凭证字</summary>
        public string Name { get; set; }
        /// <summary>凭证号</summary>
        public string CredNo { get; set; }
    }
}
