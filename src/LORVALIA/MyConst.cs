/*
 * Prefix test for subject codes: "1122" contains both "1122" and "112201", and null on either side
 * gives false.
 */
namespace shenhe.LORVALIA
{
    public class MyConst
    {
        /// <summary>
        /// 科目code是否为科目parentCode本身或其下级科目
        /// </summary>
        /// <param name="parentCode">上级科目编号</param>
        /// <param name="code">科目编号</param>
        public static bool Contains(string parentCode, string code)
        {
            return parentCode != null && code != null && code.StartsWith(parentCode);
        }
    }
}
