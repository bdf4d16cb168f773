/*
 * Provides one shared holder of column lists for two import tables, a cached data table and a
 * refresh flag, created on first request. RefreshData with a worksheet hands the work to an
 * overload that also receives null, returning that overload's message through _msg.
 */
using Microsoft.Office.Interop.Excel;
using System.Collections.Generic;
using System.Data;

namespace MiroLin.LORVALIA
{
    public partial class GetData_col
    {
        #region 全局变量
        /// <summary>
        /// The private constructor means the only way to get an instance is GetInstance.
        /// </summary>
        private GetData_col()
        { }
        private static GetData_col gdc = null;

        /// <summary>
        /// 审定表 的导入列
        /// </summary>
        public List<Model_ColNameAndEName> list_col_ShenDingBiao = null;

        /// <summary>
        /// 项调汇总表的 导入列
        /// </summary>
        public List<Model_ColNameAndEName> list_col_XZHHuiZonBiao = null;

        DataTable dt_AllCreditem = null;
     
        /// <summary>
        /// 是否刷新
        /// </summary>
        public bool b_isRefresh = true;

        #endregion

        #region  获取实例 GetInstance( )

        public static GetData_col GetInstance()
        {
            // The instance is created on the first call, and every later call returns the same
            // object.
            if (gdc == null)
            {
                gdc = new GetData_col();
            }
            return gdc;
        }

        #endregion

        #region 刷新(重载)

        /// <summary>
        ///  更新表格数据（刷新）
        /// </summary>
        /// <param name="_sheet"></param>
        public void RefreshData(Worksheet _sheet, out string _msg)
        {
            int currYear = YSParamer.GetInstance().MainRib.GetCurrSheetYear(_sheet);
            // Passes null as the second argument, and _msg is whatever the overload sets.
            RefreshData(_sheet, null, out _msg);
        }

        #endregion
    }
}
