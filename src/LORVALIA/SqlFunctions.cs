/*
 * Defines charindex and reverse as scalar SQLite functions; a NULL argument gives NULL.
 */
using System;
using System.Data.SQLite;

namespace MiroLin.LORVALIA
{
    /// <summary>
    /// SQL函数charindex(子串,文本)：子串在文本中的位置，从1开始，未找到为0
    /// </summary>
    [SQLiteFunction(Name = "charindex", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class SqlCharIndex : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[0] == null || args[0] is DBNull || args[1] == null || args[1] is DBNull) return null;
            // The search is ordinal and case-sensitive, and IndexOf's -1 for no match becomes 0.
            // So charindex('b','abc') is 2, charindex('x','abc') is 0, and an empty needle gives
            // 1.
            return Convert.ToString(args[1]).IndexOf(Convert.ToString(args[0]), StringComparison.Ordinal) + 1;
        }
    }

    /// <summary>
    /// SQL函数reverse(文本)：倒序的文本
    /// </summary>
    [SQLiteFunction(Name = "reverse", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class SqlReverse : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[0] == null || args[0] is DBNull) return null;
            char[] text = Convert.ToString(args[0]).ToCharArray();
            // Reverses UTF-16 code units, so a surrogate pair comes out split.
            Array.Reverse(text);
            return new string(text);
        }
    }
}
