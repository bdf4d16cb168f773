/*
 * Turns a column-fetch instruction written as text into query parameters, loads the named report's
 * rows and lays them out as a two-dimensional object array ready to be written to a worksheet
 * range. CheckFormat is the entry point: it checks that double quotes are balanced using
 * GetStrOfChar, parses the text with GetParamAry_OfComment, picks a fetch method by report name,
 * then fills resultData on the returned parameter object. Relative year words such as 上一年 are
 * turned into year numbers by GetCurrYear_InStr, and GetCurrYearFmt_InCy maps a year difference
 * back to such a word. Failures are reported through the out message string, and the shared
 * b_isRefresh field is cleared only for the 审定表 report.
 */
using System;
using System.Windows.Forms;
using System.Text;
namespace MiroLin.LORVALIA
{
    public partial class GetData_col
    {
        /// <summary>
        /// Returns null when the quotes are unbalanced, the text cannot be parsed or an exception
        /// occurs; otherwise it returns the parsed parameters, with resultData set only if a
        /// DataTable came back, so callers must also check _msg.
        /// </summary>
        public model_colGetData_Where CheckFormat(string _comment,int _year,  Microsoft.Office.Interop.Excel.Worksheet _sheet, out string _msg)
        {
            try
            {
                _msg = "OK";
                // Keeps only the double-quote characters, so the length of the result is the quote
                // count; an odd count means a quoted value was left open, and the parser below
                // pairs quotes in order.
                var _colChar = GetStrOfChar(new char[] { '\"' }, _comment);
                if (_colChar.Length%2 != 0)
                {
                    _msg = "'\"'不对应";return null;
                }
                // Overwrites the "OK" set above, and on failure leaves its own error text in _msg.
                var _param = GetParamAry_OfComment(_comment,_year, out _msg);
                System.Data.DataTable _dt = null;
                if (_param == null)
                {
                    return null;
                }
                // An unknown report name leaves _dt null and sets _msg, but the parameter object
                // is still returned below, without resultData.
                switch (_param.ZhangBiao)
                {
                    // b_isRefresh is cleared before the 审定表 fetch and is not touched for the other
                    // reports.
                    case "审定表": b_isRefresh = false; _dt= GetData_ShenDingBiao(_param,out _msg); break;
                    case "余额表": _dt = GetData_YuErBiao(_param, out _msg); break;
                    case "抽凭列表": _dt = GetData_ChouPingLieBiao(_param, out _msg); break;
                    case "询证函汇总表": _dt = GetData_XZHHuiZonBiao(_param, out _msg); break;
                    default: _msg = "未找到报表\"" + _param.ZhangBiao + "\"";break;
                }
                if (_dt != null)
                {
                    Object[,] _temp = null;
                    // When rows and columns are swapped, the first array index is the column and
                    // the second is the row, so each data row becomes a worksheet column.
                    if (_param.JHHL == "是")
                    {
                        int columnCount =_param.ColNames.Length;
                        int rowCount = _dt.Rows.Count;
                        // The header takes one extra slot on the row axis, so every data row is
                        // shifted by one in the loops below.
                        if (_param.CRBT == "是")
                        {
                            ++rowCount;
                        }
                        _temp = new Object[columnCount, rowCount];

                        if (_param.CRBT == "是")
                        {
                            for (int i = 0; i < _param.ColNames.Length; i++)
                            {
                                _temp[i, 0] = _param.ColNames[i];
                            }
                            for (int r = 0; r < _dt.Rows.Count; r++)
                            {
                                for (int c = 0; c < _param.ColNames.Length; c++)
                                {
                                    // A column named 序号 is not read from the table; it gets a
                                    // 1-based running number, so the third data row gets 3.
                                    if (_param.ColNames[c] == "序号")
                                    {
                                        _temp[c, r + 1] = r + 1;
                                    }
                                    else
                                    {
                                        // Values are read by position c, not by name, so DataTable
                                        // column c must line up with ColNames[c]; a table with
                                        // fewer columns than names throws and ends in the catch
                                        // below.
                                        _temp[c, r + 1] = _dt.Rows[r][c];
                                    }
                                }
                            }
                        }
                        else
                        {
                            for (int r = 0; r < _dt.Rows.Count; r++)
                            {
                                for (int c = 0; c < _param.ColNames.Length; c++)
                                {
                                    if (_param.ColNames[c] == "序号")
                                    {
                                        _temp[c, r] = r + 1;
                                    }
                                    else
                                    {
                                        _temp[c, r] = _dt.Rows[r][c];
                                    }
                                }
                            }
                        }
                      
                    }
                    else
                    {
                        int rowCount = _dt.Rows.Count;
                        int columnCount = _param.ColNames.Length;
                        if (_param.CRBT == "是")
                        {
                            ++rowCount;
                        }
                       // For example, 3 data rows, ColNames of length 2 and a header give an array
                       // of [4, 2], with the names in row 0 and data in rows 1 to 3.
                       _temp = new Object[rowCount, columnCount];
                        if (_param.CRBT == "是")
                        {
                            for (int i = 0; i < _param.ColNames.Length; i++)
                            {
                                _temp[0, i] = _param.ColNames[i];
                            }

                            for (int r = 0; r < _dt.Rows.Count; r++)
                            {
                                for (int c = 0; c < _param.ColNames.Length; c++)
                                {
                                    if (_param.ColNames[c] == "序号")
                                    {
                                        _temp[r + 1, c] = r + 1;
                                    }
                                    else
                                    {
                                        _temp[r + 1, c] = _dt.Rows[r][c];
                                    }
                                }
                            }
                        }
                        else
                        {
                            for (int r = 0; r < _dt.Rows.Count; r++)
                            {
                                for (int c = 0; c < _param.ColNames.Length; c++)
                                {
                                    if (_param.ColNames[c] == "序号")
                                    {
                                        _temp[r, c] = r + 1;
                                    }
                                    else
                                    {
                                        _temp[r, c] = _dt.Rows[r][c];
                                    }
                                }
                            }
                        }
                    }
                    // resultData holds either orientation; its first dimension is rows unless JHHL
                    // was "是".
                    _param.resultData= _temp;
                }
                return _param;
            }
            catch (Exception ex)
            {
                // Any exception, including a bad column index while copying, is reduced to its
                // message and a null result.
                _msg = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Parses text of the form key=value separated by commas into a parameter object; unknown
        /// keys are ignored, a repeated key overwrites the earlier one, and a key given without '='
        /// makes the whole call fail with a message naming that key.
        /// </summary>
        public model_colGetData_Where GetParamAry_OfComment(string _comment,int _cyear, out string _msg)
        {
            // Drops the 列取数 keyword and both full-width and ASCII parentheses, and turns
            // full-width commas into ASCII ones, so both input styles parse the same way.
            var _temp=_comment.Replace("列取数","").Replace("（","").Replace("(","")
                .Replace("）","").Replace(")","").Replace("，", ",");
            int _flag_first = -1;
            int _flag_last = -1;
            StringBuilder _sb = new StringBuilder();
            for (int i = 0; i < _temp.Length; i++)
            { 
                var _cur = _temp[i].ToString();
                // After a closing quote both flags are reset on the next character, so a comma
                // right after the closing quote separates items again.
                if(_flag_first!=-1&&_flag_last!=-1){ _flag_first = -1;_flag_last = -1;}//清空Flag
                // Only commas outside a quoted span become the "\#" separator; commas inside
                // quotes stay, so a value like "科目,期末" stays one item.
                if (_flag_first == -1 && _temp[i] == ',') {_cur = "\\#";}
                // The first quote opens a span and the second closes it; the quotes are still
                // appended and removed only after the loop.
                if (_temp[i] == '"'&&_flag_first==-1)
                {
                    _flag_first = i;
                }
                else if (_temp[i] == '"' && _flag_last == -1)
                {
                    _flag_last = i;
                }
                _sb.Append(_cur);
            }
            _msg = "OK";
            // For example, 表名=余额表,列名="科目,期末",月份=1-12 splits into three items, and empty items from
            // doubled commas are dropped.
            var _ary = _sb.ToString().Replace("\"", "").Split(new string[] { "\\#" }, StringSplitOptions.RemoveEmptyEntries);
            model_colGetData_Where _res = new model_colGetData_Where();
            string[] _item = null;
            string _param = null;
            for (int i = 0; i < _ary.Length; i++)
            {
                // Only the text between the first and second '=' is used as the value; anything
                // after a second '=' is discarded.
                _item = _ary[i].Split('=');
                _param = _item[0].Trim();
                if (_param == "表名")
                {
                    if (_item.Length == 1) { _msg = "请指定\"" + _param + "\""; return null; }
                    _res.ZhangBiao = _item[1].Trim();
                }
                else if (_param == "列名")
                {
                    if (_item.Length == 1) { _msg = "请指定\"" + _param + "\""; return null; }
                    // The comma kept inside quotes is split here, so ColNames for the example
                    // above is {"科目", "期末"}; the parts are not trimmed.
                    _res.ColNames = _item[1].Trim().Split(',');
                }
                else if (_param == "科目")
                {
                    if (_item.Length == 1) { _msg = "请指定\"" + _param + "\""; return null; }
                    _res.SubNames = _item[1].Trim().Split(',');
                }
                else if (_param == "月份")
                {
                    if (_item.Length == 1) { _msg = "请指定\"" + _param + "\""; return null; }
                    // A single number sets only SMon; a range like 1-12 sets SMon to 1 and EMon to
                    // 12, and EMon keeps its default when no '-' is given.
                    var _mon=_item[1].Split('-');
                    int _s = 0;
                    if (!int.TryParse(_mon[0], out _s))
                    {
                        _msg= "无法识别的\"" + _param + "\"格式:"+_mon[0]; return null;
                    }
                    _res.SMon = _s;
                    if (_mon.Length > 1)
                    {
                        int _e = 0;
                        if (!int.TryParse(_mon[1], out _e))
                        {
                            _msg = "无法识别的\"" + _param + "\"格式:"+_mon[1]; return null;
                        }
                        _res.EMon = _e;
                    }
                }
                else if (_param == "级次")
                {
                     if (_item.Length == 1) { _msg = "请指定\"" + _param + "\""; return null; }
                    _res.JiCi = _item[1].Trim();
                }
                else if (_param == "自动插行")
                {
                    if (_item.Length == 1) { _msg = "请指定\"" + _param + "\""; return null; }
                    _res.ZiDonChaHang = _item[1].Trim();
                }
                else if (_param == "交换行列")
                {
                    if (_item.Length == 1) { _msg = "请指定\"" + _param + "\""; return null; }
                    _res.JHHL = _item[1].Trim();
                }
                else if (_param == "零值过滤")
                {
                    if (_item.Length == 1) { _msg = "请指定\"" + _param + "\""; return null; }
                    _res.NotNullData = _item[1].Trim();
                }
                else if (_param == "插入表头")
                {
                     if (_item.Length == 1) { _msg = "请指定\"" + _param + "\""; return null; }
                    _res.CRBT = _item[1].Trim();
                }
                else  if (_param == "年度")
                {
                     if (_item.Length == 1) { _msg = "请指定\"" + _param + "\""; return null; }
                    // Relative year words are measured from _cyear; any other text, including a
                    // plain number, returns -1 and fails the parse.
                    int _year=GetCurrYear_InStr(_item[1].Trim(),_cyear);
                    if (_year == -1)
                    {
                        _msg = "无法识别\"" + _item[1] + "\""; return null;
                    }
                    _res.year = _year;
                }else if (_param == "全部科目")
                {
                    if (_item.Length == 1) { _msg = "请指定\"" + _param + "\""; return null; }
                    _res.AllSub =_item[1].Trim();
                }
                else if (_param == "询证函类型")
                {
                    if (_item.Length == 1) { _msg = "请指定\"" + _param + "\""; return null; }
                    _res.XZHType = _item[1].Trim();
                }
                else if (_param == "发生额")
                {
                    if (_item.Length == 1) { _msg = "请指定\"" + _param + "\""; return null; }
                    // Stored as a bool: only the exact text 是 turns it on.
                    _res.IncludeFSE = _item[1].Trim()=="是";
                }
            }
            // 列名 is the only required key, since CheckFormat sizes the output array from it.
            if (_res.ColNames == null || _res.ColNames.Length == 0)
            {
                _msg = "请指定列名！";return null;
            }
            return _res;
        }

        /// <summary>
        /// Maps a relative year word to _cy plus an offset from -4 to +4, so 上二年 gives _cy - 2 and
        /// 下一年 gives _cy + 1; any other text gives -1.
        /// </summary>
        public int GetCurrYear_InStr(string _fmt,int _cy)
        {
            int _year=-1;
            switch (_fmt)
            {
                case "上四年":
                    _year = _cy - 4;
                    break;
                case "上三年":
                    _year = _cy - 3;
                    break;
                case "上二年":
                    _year = _cy - 2;
                    break;
                case "上一年":
                    _year = _cy - 1;
                    break;
                case "本年":
                    _year = _cy;
                    break;
                case "下一年":
                    _year = _cy+1;
                    break;
                case "下二年":
                    _year = _cy+2;
                    break;
                case "下三年":
                    _year = _cy+3;
                    break;
                case "下四年":
                    _year = _cy+4;
                    break;
            }
            return _year;
        }

        /// <summary>
        /// Inverse of GetCurrYear_InStr with the roles swapped: a difference of 1 gives 上一年, and
        /// GetCurrYear_InStr(that word, _SheetYear) gives _cy back; differences outside -4 to 4
        /// give "Er".
        /// </summary>
        public string GetCurrYearFmt_InCy(int _SheetYear, int _cy)
        {
            string _year = "Er";
            switch (_SheetYear - _cy )
            {
                case 0:
                    _year = "本年";
                    break;
                case 1:
                    _year = "上一年";
                    break;
                case 2:
                    _year = "上二年";
                    break;
                case 3:
                    _year = "上三年";
                    break;
                case 4:
                    _year = "上四年";
                    break;
                case -1:
                    _year = "下一年";
                    break;
                case -2:
                    _year = "下二年";
                    break;
                case -3:
                    _year = "下三年";
                    break;
                case -4:
                    _year = "下四年";
                    break;
            }
            return _year;
        }

        /// <summary>
        /// Builds, in order, the characters of _str that appear in _c_t, and returns an empty
        /// string when none match.
        /// </summary>
        private string GetStrOfChar(char[] _c_t, string _str)
        {
            string _res = "";
            for (int i = 0; i < _str.Length; i++)
            {
                bool _isChar = false;
                for (int j = 0; j < _c_t.Length; j++)
                {
                    if (_c_t[j] == _str[i])
                    {
                        _isChar = true; break;
                    }
                }
                if (_isChar)
                {
                    _res += _str[i];
                }
            }
            return _res;
        }
    }
}
