// Stand-in for Microsoft Excel's object model (Microsoft.Office.Interop.Excel), shaped as C# sees Excel's interop types
// with Embed Interop Types: where Excel returns object the member is dynamic. Only the members that MiroLin calls.
// The workbook itself is handed on to ClosedXML; styles, printing and alerts are plain.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlSheetVisibility { xlSheetVisible = -1, xlSheetHidden = 0, xlSheetVeryHidden = 2 }
    public enum XlDeleteShiftDirection { xlShiftToLeft = -4159, xlShiftUp = -4162 }
    public enum XlInsertShiftDirection { xlShiftDown = -4121, xlShiftToRight = -4161 }
    public enum XlDirection { xlDown = -4121, xlToLeft = -4159, xlToRight = -4161, xlUp = -4162 }
    public enum XlInsertFormatOrigin { xlFormatFromLeftOrAbove = 0, xlFormatFromRightOrBelow = 1 }
    public enum XlVAlign { xlVAlignBottom = -4107, xlVAlignCenter = -4108, xlVAlignTop = -4160 }
    public enum XlHAlign { xlHAlignCenter = -4108, xlHAlignGeneral = 1, xlHAlignLeft = -4131, xlHAlignRight = -4152 }

    /// <summary>Excel the program: its open workbooks and what is active.</summary>
    public class Application
    {
        public Application() { Workbooks = new Workbooks(this); }
        public Workbooks Workbooks { get; private set; }
        public Workbook ActiveWorkbook { get { return Workbooks.Count == 0 ? null : Workbooks.Active; } }
        public dynamic ActiveSheet { get { return ActiveWorkbook == null ? null : ActiveWorkbook.ActiveSheet; } }
        public Range ActiveCell { get { return ActiveWorkbook == null ? null : ActiveWorkbook.ActiveWorksheet.ActiveCell; } }
        public Sheets Worksheets { get { return ActiveWorkbook.Worksheets; } }
        public bool DisplayAlerts { get; set; } = true;
    }

    public class Workbooks
    {
        private readonly List<Workbook> list = new List<Workbook>();
        private readonly Application application;
        internal Workbook Active;
        internal Workbooks(Application application) { this.application = application; }
        public int Count { get { return list.Count; } }

        public Workbook Open(string Filename)
        {
            Workbook wb = new Workbook(application, Filename);
            list.Add(wb);
            Active = wb;
            return wb;
        }

        internal void Remove(Workbook wb)
        {
            list.Remove(wb);
            if (Active == wb) Active = list.LastOrDefault();
        }
    }

    public class Workbook
    {
        internal readonly XLWorkbook X;
        internal readonly Application App;
        private readonly Dictionary<IXLWorksheet, Worksheet> sheets = new Dictionary<IXLWorksheet, Worksheet>();
        internal Worksheet ActiveWorksheet;

        internal Workbook(Application application, string fileName)
        {
            App = application;
            FullName = System.IO.Path.GetFullPath(fileName);
            // ClosedXML reads a comment whose text is a bare <t> (openpyxl, LibreOffice) as empty: wrap it in a run first
            MemoryStream file = new MemoryStream();
            byte[] bytes = File.ReadAllBytes(FullName);
            file.Write(bytes, 0, bytes.Length);
            using (ZipArchive zip = new ZipArchive(file, ZipArchiveMode.Update, true))
                foreach (ZipArchiveEntry entry in zip.Entries.Where(e => e.FullName.StartsWith("xl/comments")))
                    using (Stream part = entry.Open())
                    {
                        string xml = Regex.Replace(new StreamReader(part).ReadToEnd(), "<text>(<t[ >].*?</t>)</text>", "<text><r>$1</r></text>", RegexOptions.Singleline);
                        bytes = System.Text.Encoding.UTF8.GetBytes(xml);
                        part.SetLength(0);
                        part.Write(bytes, 0, bytes.Length);
                    }
            file.Position = 0;
            X = new XLWorkbook(file);
            Worksheets = new Sheets(this);
            Styles = new Styles();
            IXLWorksheet active = X.Worksheets.FirstOrDefault(w => w.TabActive && w.Visibility == XLWorksheetVisibility.Visible)
                ?? X.Worksheets.First(w => w.Visibility == XLWorksheetVisibility.Visible);
            ActiveWorksheet = Wrap(active);
        }

        internal Worksheet Wrap(IXLWorksheet ws)
        {
            Worksheet w;
            if (!sheets.TryGetValue(ws, out w))
            {
                w = new Worksheet(this, ws);
                sheets[ws] = w;
            }
            return w;
        }

        public string FullName { get; private set; }
        public string Name { get { return System.IO.Path.GetFileName(FullName); } }
        public string Path { get { return System.IO.Path.GetDirectoryName(FullName); } }
        public Sheets Worksheets { get; private set; }
        public Sheets Sheets { get { return Worksheets; } }
        public Styles Styles { get; private set; }
        public dynamic ActiveSheet { get { return ActiveWorksheet; } }

        public void Save()
        {
            foreach (IXLWorksheet ws in X.Worksheets) ws.TabActive = ws == ActiveWorksheet.X;
            X.SaveAs(FullName);
        }

        /// <summary>
        /// With SaveChanges omitted, the workbook closes unsaved and without asking, while Excel
        /// asks whether to save changed work.
        /// </summary>
        public void Close(object SaveChanges = null)
        {
            if (SaveChanges is bool save && save) Save();
            App.Workbooks.Remove(this);
        }

        /// <summary>Stand-in printer: reports what it would print.</summary>
        public void PrintOutEx(object From = null, object To = null, object Copies = null, object Preview = null,
            object ActivePrinter = null, object PrintToFile = null, object Collate = null, object PrToFileName = null,
            object IgnorePrintAreas = null)
        {
            string printed = string.Join(", ", X.Worksheets.Where(w => w.Visibility == XLWorksheetVisibility.Visible).Select(w => w.Name));
            Console.WriteLine("打印: " + Name + ": " + printed);
        }
    }

    /// <summary>Named styles of a workbook (plain: kept in memory).</summary>
    public class Styles
    {
        private readonly Dictionary<string, Style> styles = new Dictionary<string, Style>();
        public Style this[object Index]
        {
            get
            {
                Style s;
                if (!styles.TryGetValue(Convert.ToString(Index), out s)) throw new COMException("样式不存在: " + Index);
                return s;
            }
        }
        /// <summary>
        /// BasedOn is ignored and the new style starts blank, unlike Excel, which takes the
        /// formatting from the BasedOn range.
        /// </summary>
        public Style Add(string Name, object BasedOn = null)
        {
            Style s = new Style();
            styles[Name] = s;
            return s;
        }
    }

    public class Style
    {
        public Font Font { get; } = new Font(null);
        public dynamic VerticalAlignment { get; set; }
        public dynamic HorizontalAlignment { get; set; }
    }

    public class Sheets : IEnumerable
    {
        private readonly Workbook wb;
        internal Sheets(Workbook wb) { this.wb = wb; }
        public int Count { get { return wb.X.Worksheets.Count; } }

        public dynamic this[object Index]
        {
            get
            {
                IXLWorksheet ws;
                if (Index is string name)
                {
                    if (!wb.X.Worksheets.TryGetWorksheet(name, out ws)) throw new COMException("下标越界: " + name);
                }
                else
                {
                    int i = Convert.ToInt32(Index);
                    if (i < 1 || i > Count) throw new COMException("下标越界: " + i);
                    ws = wb.X.Worksheet(i);
                }
                return wb.Wrap(ws);
            }
        }

        /// <summary>A new worksheet before or after the given one, named as Excel names it, and activated.</summary>
        public dynamic Add(object Before = null, object After = null, object Count = null, object Type = null)
        {
            // Count and Type are ignored, so exactly one worksheet is added, unlike Excel, which
            // adds Count sheets.
            int position = Before is Worksheet b ? b.X.Position : After is Worksheet a ? a.X.Position + 1 : wb.ActiveWorksheet.X.Position;
            int n = 1;
            while (wb.X.Worksheets.Contains("Sheet" + n)) n++;
            Worksheet added = wb.Wrap(wb.X.Worksheets.Add("Sheet" + n, position));
            added.Activate();
            return added;
        }

        public IEnumerator GetEnumerator()
        {
            return wb.X.Worksheets.ToList().Select(w => wb.Wrap(w)).ToList().GetEnumerator();
        }
    }

    /// <summary>Worksheet.Range[...] as C# sees it on an interop type.</summary>
    public class RangeIndexer
    {
        private readonly Worksheet ws;
        internal RangeIndexer(Worksheet ws) { this.ws = ws; }
        public Range this[object Cell1, object Cell2 = null] { get { return ws.get_Range(Cell1, Cell2); } }
    }

    public class Worksheet
    {
        internal readonly IXLWorksheet X;
        internal readonly Workbook Book;
        internal int ActiveRow = 1, ActiveColumn = 1;

        internal Worksheet(Workbook wb, IXLWorksheet ws)
        {
            Book = wb;
            X = ws;
            Range = new RangeIndexer(this);
        }

        public string Name { get { return X.Name; } set { X.Name = value; } }
        public Workbook Parent { get { return Book; } }
        public RangeIndexer Range { get; private set; }
        public Comments Comments { get { return new Comments(this); } }
        public Hyperlinks Hyperlinks { get { return new Hyperlinks(this); } }
        public Range Cells { get { return new Range(this, 1, 1, Excel.MaxRow, Excel.MaxColumn, RangeKind.Cells); } }
        public Range Rows { get { return new Range(this, 1, 1, Excel.MaxRow, Excel.MaxColumn, RangeKind.Rows); } }
        public Range Columns { get { return new Range(this, 1, 1, Excel.MaxRow, Excel.MaxColumn, RangeKind.Columns); } }
        internal Range ActiveCell { get { return new Range(this, ActiveRow, ActiveColumn, ActiveRow, ActiveColumn, RangeKind.Cells); } }

        public Range UsedRange
        {
            get
            {
                IXLRange used = X.RangeUsed(XLCellsUsedOptions.All);
                if (used == null) return new Range(this, 1, 1, 1, 1, RangeKind.Cells);
                return new Range(this, used.RangeAddress.FirstAddress.RowNumber, used.RangeAddress.FirstAddress.ColumnNumber,
                    used.RangeAddress.LastAddress.RowNumber, used.RangeAddress.LastAddress.ColumnNumber, RangeKind.Cells);
            }
        }

        public XlSheetVisibility Visible
        {
            get
            {
                return X.Visibility == XLWorksheetVisibility.Visible ? XlSheetVisibility.xlSheetVisible
                    : X.Visibility == XLWorksheetVisibility.Hidden ? XlSheetVisibility.xlSheetHidden : XlSheetVisibility.xlSheetVeryHidden;
            }
            set
            {
                if (value == XlSheetVisibility.xlSheetVisible)
                {
                    X.Visibility = XLWorksheetVisibility.Visible;
                    return;
                }
                IXLWorksheet other = Book.X.Worksheets.FirstOrDefault(w => w != X && w.Visibility == XLWorksheetVisibility.Visible);
                if (other == null) throw new COMException("无法设置类 Worksheet 的 Visible 属性");
                X.Visibility = value == XlSheetVisibility.xlSheetHidden ? XLWorksheetVisibility.Hidden : XLWorksheetVisibility.VeryHidden;
                if (Book.ActiveWorksheet == this) Book.ActiveWorksheet = Book.Wrap(other);
            }
        }

        public Range get_Range(object Cell1, object Cell2 = null)
        {
            Range a = Excel.ToRange(this, Cell1);
            if (Cell2 == null || Cell2 == Type.Missing) return a;
            Range b = Excel.ToRange(this, Cell2);
            return new Range(this, Math.Min(a.R1, b.R1), Math.Min(a.C1, b.C1), Math.Max(a.R2, b.R2), Math.Max(a.C2, b.C2), RangeKind.Cells);
        }

        public void Activate() { Book.ActiveWorksheet = this; Book.App.Workbooks.Active = Book; }
        /// <summary>
        /// Deletes at once, with no prompt and no check that a visible sheet remains, unlike Excel,
        /// which may ask first while DisplayAlerts is true and refuses to delete the last visible
        /// sheet.
        /// </summary>
        public void Delete() { bool active = Book.ActiveWorksheet == this; X.Delete(); if (active) Book.ActiveWorksheet = Book.Wrap(Book.X.Worksheets.First()); }

        /// <summary>Copies the sheet, with its names, before or after a sheet of this or another workbook.</summary>
        public void Copy(object Before = null, object After = null)
        {
            // With neither Before nor After given, target is null and the copy fails here, while
            // Excel puts the copy into a new workbook.
            Worksheet target = (Worksheet)(Before is Worksheet ? Before : After);
            int position = Before is Worksheet ? target.X.Position : target.X.Position + 1;
            string name = X.Name;
            for (int n = 2; target.Book.X.Worksheets.Contains(name); n++) name = X.Name + " (" + n + ")";
            IXLWorksheet copy = X.CopyTo(target.Book.X, name, position);
            target.Book.Wrap(copy).Activate();
        }
    }

    public enum RangeKind { Cells, Rows, Columns }

    public class Range
    {
        internal readonly Worksheet Sheet;
        internal readonly int R1, C1, R2, C2;
        internal readonly RangeKind Kind;

        internal Range(Worksheet sheet, int r1, int c1, int r2, int c2, RangeKind kind)
        {
            Sheet = sheet; R1 = r1; C1 = c1; R2 = r2; C2 = c2; Kind = kind;
        }

        internal IXLRange X { get { return Sheet.X.Range(R1, C1, R2, C2); } }
        internal IXLCell First { get { return Sheet.X.Cell(R1, C1); } }
        internal bool WholeRows { get { return C1 == 1 && C2 == Excel.MaxColumn; } }
        internal bool WholeColumns { get { return R1 == 1 && R2 == Excel.MaxRow; } }

        public int Row { get { return R1; } }
        public int Column { get { return C1; } }
        public int Count { get { return Kind == RangeKind.Rows ? R2 - R1 + 1 : Kind == RangeKind.Columns ? C2 - C1 + 1 : (R2 - R1 + 1) * (C2 - C1 + 1); } }
        public Range Rows { get { return new Range(Sheet, R1, C1, R2, C2, RangeKind.Rows); } }
        public Range Columns { get { return new Range(Sheet, R1, C1, R2, C2, RangeKind.Columns); } }
        public Range Cells { get { return new Range(Sheet, R1, C1, R2, C2, RangeKind.Cells); } }
        public Range EntireRow { get { return new Range(Sheet, R1, 1, R2, Excel.MaxColumn, RangeKind.Rows); } }

        /// <summary>Rows[i], Columns[j], Cells[r, c]: relative to this range, 1-based.</summary>
        public dynamic this[object RowIndex, object ColumnIndex = null]
        {
            get
            {
                int i = Convert.ToInt32(RowIndex);
                if (Kind == RangeKind.Rows) return new Range(Sheet, R1 + i - 1, C1, R1 + i - 1, C2, RangeKind.Rows);
                if (Kind == RangeKind.Columns) return new Range(Sheet, R1, C1 + i - 1, R2, C1 + i - 1, RangeKind.Columns);
                if (ColumnIndex == null || ColumnIndex == Type.Missing)
                {
                    int width = C2 - C1 + 1;
                    return new Range(Sheet, R1 + (i - 1) / width, C1 + (i - 1) % width, R1 + (i - 1) / width, C1 + (i - 1) % width, RangeKind.Cells);
                }
                int j = Convert.ToInt32(ColumnIndex);
                return new Range(Sheet, R1 + i - 1, C1 + j - 1, R1 + i - 1, C1 + j - 1, RangeKind.Cells);
            }
        }

        public dynamic Value
        {
            get { return get_Value(); }
            set { set_Value(null, value); }
        }

        public dynamic get_Value(object RangeValueDataType = null)
        {
            if (R1 == R2 && C1 == C2) return Excel.FromCell(First);
            object[,] values = (object[,])Array.CreateInstance(typeof(object), new[] { R2 - R1 + 1, C2 - C1 + 1 }, new[] { 1, 1 });
            for (int r = R1; r <= R2; r++)
                for (int c = C1; c <= C2; c++)
                    values[r - R1 + 1, c - C1 + 1] = Excel.FromCell(Sheet.X.Cell(r, c));
            return values;
        }

        public void set_Value(object RangeValueDataType, object value)
        {
            // Only two-dimensional arrays are spread over the cells, and cells beyond the array
            // keep their values; Excel also writes a one-dimensional array across a row and fills
            // cells past the array's edge with #N/A.
            if (value is Array array && array.Rank == 2)
            {
                int rb = array.GetLowerBound(0), cb = array.GetLowerBound(1);
                for (int r = R1; r <= R2 && r - R1 + rb <= array.GetUpperBound(0); r++)
                    for (int c = C1; c <= C2 && c - C1 + cb <= array.GetUpperBound(1); c++)
                        Excel.ToCell(Sheet.X.Cell(r, c), array.GetValue(r - R1 + rb, c - C1 + cb));
                return;
            }
            if (value == null || value is DBNull)
            {
                X.Clear(XLClearOptions.Contents);
                return;
            }
            foreach (IXLCell cell in X.Cells(false)) Excel.ToCell(cell, value);
        }

        public string NumberFormatLocal { get { return First.Style.NumberFormat.Format; } set { X.Style.NumberFormat.Format = value; } }
        public dynamic WrapText { get { return First.Style.Alignment.WrapText; } set { X.Style.Alignment.WrapText = (bool)value; } }
        public Font Font { get { return new Font(this); } }
        public Interior Interior { get { return new Interior(this); } }

        public dynamic HorizontalAlignment
        {
            get { return (XlHAlign)Excel.HAlignments.First(p => p.Value == First.Style.Alignment.Horizontal).Key; }
            // Values outside the four mapped ones are ignored, unlike Excel, which also sets
            // justify, fill and the other alignments; the getter above throws on such an alignment
            // read from the file.
            set { XLAlignmentHorizontalValues h; if (Excel.HAlignments.TryGetValue((int)value, out h)) X.Style.Alignment.Horizontal = h; }
        }

        public dynamic VerticalAlignment
        {
            get { return (XlVAlign)Excel.VAlignments.First(p => p.Value == First.Style.Alignment.Vertical).Key; }
            set { XLAlignmentVerticalValues v; if (Excel.VAlignments.TryGetValue((int)value, out v)) X.Style.Alignment.Vertical = v; }
        }

        public dynamic RowHeight
        {
            get { return Sheet.X.Row(R1).Height; }
            // Sets at most 10001 rows starting at R1, while Excel sets every row of the range.
            set { for (int r = R1; r <= Math.Min(R2, R1 + 10000); r++) Sheet.X.Row(r).Height = Convert.ToDouble(value); }
        }

        public dynamic ColumnWidth
        {
            get { return Sheet.X.Column(C1).Width; }
            set { for (int c = C1; c <= C2; c++) Sheet.X.Column(c).Width = Convert.ToDouble(value); }
        }

        public dynamic Height
        {
            get { double h = 0; for (int r = R1; r <= R2; r++) h += Sheet.X.Row(r).Height; return h; }
        }

        /// <summary>Plain: heights and widths stay as they are.</summary>
        public dynamic AutoFit() { return true; }

        public Range MergeArea
        {
            get
            {
                IXLRange merged = First.MergedRange();
                if (merged == null) return new Range(Sheet, R1, C1, R1, C1, RangeKind.Cells);
                return new Range(Sheet, merged.RangeAddress.FirstAddress.RowNumber, merged.RangeAddress.FirstAddress.ColumnNumber,
                    merged.RangeAddress.LastAddress.RowNumber, merged.RangeAddress.LastAddress.ColumnNumber, RangeKind.Cells);
            }
        }

        /// <summary>
        /// Across is ignored, so the whole range becomes one merged area, while Excel merges each
        /// row separately when Across is true.
        /// </summary>
        public void Merge(object Across = null) { X.Merge(); }

        public Comment Comment { get { return First.HasComment ? new Comment(Sheet, First) : null; } }

        public Comment AddComment(object Text = null)
        {
            if (First.HasComment) throw new COMException("单元格已有批注");
            First.CreateComment().AddText(Convert.ToString(Text));
            return new Comment(Sheet, First);
        }

        public void ClearComments() { X.Clear(XLClearOptions.Comments); }

        public dynamic Select()
        {
            // Activates the sheet first, where Excel fails to select a range on a sheet that is
            // not active; only the top-left cell is kept as the active cell.
            Sheet.Activate();
            Sheet.ActiveRow = R1;
            Sheet.ActiveColumn = C1;
            return true;
        }

        public dynamic Activate() { return Select(); }

        /// <summary>Deletes the cells, shifting up (or left); whole rows and columns go as such.</summary>
        public dynamic Delete(object Shift = null)
        {
            // With Shift omitted, this shifts up, while Excel chooses the direction from the shape
            // of the range.
            if (WholeRows) Sheet.X.Rows(R1, R2).Delete();
            else if (WholeColumns) Sheet.X.Columns(C1, C2).Delete();
            else X.Delete(Shift != null && Shift != Type.Missing && Convert.ToInt32(Shift) == (int)XlDeleteShiftDirection.xlShiftToLeft
                ? XLShiftDeletedCells.ShiftCellsLeft : XLShiftDeletedCells.ShiftCellsUp);
            return true;
        }

        /// <summary>Inserts as many cells as the range holds, shifting down (or right); whole rows as rows.</summary>
        public dynamic Insert(object Shift = null, object CopyOrigin = null)
        {
            // With Shift omitted, a part range shifts down, where Excel chooses from the range's
            // shape. Formats are copied only for whole rows with xlFormatFromRightOrBelow, whereas
            // Excel by default copies them from above or to the left.
            bool below = CopyOrigin != null && CopyOrigin != Type.Missing && Convert.ToInt32(CopyOrigin) == (int)XlInsertFormatOrigin.xlFormatFromRightOrBelow;
            if (WholeRows)
            {
                Sheet.X.Row(R1).InsertRowsAbove(R2 - R1 + 1);
                if (below) for (int r = R1; r <= R2; r++) Sheet.X.Row(r).Style = Sheet.X.Row(R2 + 1).Style;
            }
            else if (WholeColumns) Sheet.X.Column(C1).InsertColumnsBefore(C2 - C1 + 1);
            else if (Shift != null && Shift != Type.Missing && Convert.ToInt32(Shift) == (int)XlInsertShiftDirection.xlShiftToRight) X.InsertColumnsBefore(C2 - C1 + 1);
            else X.InsertRowsAbove(R2 - R1 + 1);
            return true;
        }

        /// <summary>Copies the range onto Destination, repeated over it as Excel pastes.</summary>
        public dynamic Copy(object Destination = null)
        {
            // A missing Destination fails here, while Excel then copies to the clipboard. The
            // source is also repeated to fill any destination, where Excel repeats it only when
            // the destination is a whole multiple of the source's size.
            Range dest = (Range)Destination;
            int h = R2 - R1 + 1, w = C2 - C1 + 1;
            for (int r = dest.R1; r <= Math.Max(dest.R2, dest.R1 + h - 1); r++)
                for (int c = dest.C1; c <= Math.Max(dest.C2, dest.C1 + w - 1); c++)
                    dest.Sheet.X.Cell(r, c).CopyFrom(Sheet.X.Cell(R1 + (r - dest.R1) % h, C1 + (c - dest.C1) % w));
            return true;
        }
    }

    public class Font
    {
        private readonly Range range;
        private object name, size, bold, color;
        internal Font(Range range) { this.range = range; }
        private IXLFont F { get { return range.First.Style.Font; } }

        public dynamic Name
        {
            get { return range == null ? name : F.FontName; }
            set { if (range == null) name = value; else range.X.Style.Font.FontName = Convert.ToString(value); }
        }

        public dynamic Size
        {
            get { return range == null ? size : F.FontSize; }
            set { if (range == null) size = value; else range.X.Style.Font.FontSize = Convert.ToDouble(value); }
        }

        public dynamic Bold
        {
            get { return range == null ? bold : F.Bold; }
            set { if (range == null) bold = value; else range.X.Style.Font.Bold = Convert.ToBoolean(value); }
        }

        public dynamic Color
        {
            get { return range == null ? color : Excel.ToOle(F.FontColor); }
            set { if (range == null) color = value; else range.X.Style.Font.FontColor = Excel.FromOle(Convert.ToInt32(value)); }
        }
    }

    public class Interior
    {
        private readonly Range range;
        internal Interior(Range range) { this.range = range; }
        public dynamic Color
        {
            get { return Excel.ToOle(range.First.Style.Fill.BackgroundColor); }
            set { range.X.Style.Fill.BackgroundColor = Excel.FromOle(Convert.ToInt32(value)); }
        }
    }

    public class Comment
    {
        private readonly Worksheet sheet;
        private readonly IXLCell cell;
        internal Comment(Worksheet sheet, IXLCell cell) { this.sheet = sheet; this.cell = cell; }

        public Range Parent
        {
            get
            {
                int r = cell.Address.RowNumber, c = cell.Address.ColumnNumber;
                return new Range(sheet, r, c, r, c, RangeKind.Cells);
            }
        }

        /// <summary>
        /// Start and Overwrite are ignored, so a given Text always replaces the whole comment,
        /// while Excel can insert it at Start.
        /// </summary>
        public string Text(object Text = null, object Start = null, object Overwrite = null)
        {
            if (Text != null && Text != Type.Missing)
            {
                cell.GetComment().ClearText();
                cell.GetComment().AddText(Convert.ToString(Text));
            }
            return cell.GetComment().Text;
        }

        public void Delete() { cell.Clear(XLClearOptions.Comments); }
    }

    /// <summary>The comments of a sheet, by row and then by column.</summary>
    public class Comments : IEnumerable
    {
        private readonly Worksheet sheet;
        internal Comments(Worksheet sheet) { this.sheet = sheet; }

        private List<Comment> List()
        {
            return sheet.X.CellsUsed(XLCellsUsedOptions.Comments).Where(c => c.HasComment)
                .OrderBy(c => c.Address.RowNumber).ThenBy(c => c.Address.ColumnNumber)
                .Select(c => new Comment(sheet, c)).ToList();
        }

        public int Count { get { return List().Count; } }
        public Comment this[int Index] { get { return List()[Index - 1]; } }
        public IEnumerator GetEnumerator() { return List().GetEnumerator(); }
    }

    public class Hyperlinks
    {
        private readonly Worksheet sheet;
        internal Hyperlinks(Worksheet sheet) { this.sheet = sheet; }

        /// <summary>
        /// SubAddress, ScreenTip and TextToDisplay are ignored, unlike Excel, which uses them for
        /// the place in the document, the tip and the cell's text.
        /// </summary>
        public dynamic Add(object Anchor, string Address, object SubAddress = null, object ScreenTip = null, object TextToDisplay = null)
        {
            Range anchor = (Range)Anchor;
            XLHyperlink link = Address.StartsWith("#") ? new XLHyperlink(Address.Substring(1)) : new XLHyperlink(new Uri(Address, UriKind.RelativeOrAbsolute));
            anchor.First.SetHyperlink(link);
            return link;
        }
    }

    /// <summary>Conversions between Excel's values and ClosedXML's.</summary>
    internal static class Excel
    {
        internal const int MaxRow = 1048576, MaxColumn = 16384;

        internal static readonly Dictionary<int, XLAlignmentHorizontalValues> HAlignments = new Dictionary<int, XLAlignmentHorizontalValues>
        {
            { (int)XlHAlign.xlHAlignGeneral, XLAlignmentHorizontalValues.General }, { (int)XlHAlign.xlHAlignLeft, XLAlignmentHorizontalValues.Left },
            { (int)XlHAlign.xlHAlignCenter, XLAlignmentHorizontalValues.Center }, { (int)XlHAlign.xlHAlignRight, XLAlignmentHorizontalValues.Right },
        };

        internal static readonly Dictionary<int, XLAlignmentVerticalValues> VAlignments = new Dictionary<int, XLAlignmentVerticalValues>
        {
            { (int)XlVAlign.xlVAlignBottom, XLAlignmentVerticalValues.Bottom }, { (int)XlVAlign.xlVAlignCenter, XLAlignmentVerticalValues.Center },
            { (int)XlVAlign.xlVAlignTop, XLAlignmentVerticalValues.Top },
        };

        /// <summary>A cell address, an area (A1:B2) or a defined name of the workbook or the sheet; or a Range.</summary>
        internal static Range ToRange(Worksheet ws, object cell)
        {
            if (cell is Range r) return r;
            string text = Convert.ToString(cell);
            IXLDefinedName name;
            if (ws.X.DefinedNames.TryGetValue(text, out name) || ws.Book.X.DefinedNames.TryGetValue(text, out name))
            {
                IXLRange named = name.Ranges.First();
                Worksheet target = ws.Book.Wrap(named.Worksheet);
                if (target != ws) throw new COMException("名称不在此工作表: " + text);
                return new Range(ws, named.RangeAddress.FirstAddress.RowNumber, named.RangeAddress.FirstAddress.ColumnNumber,
                    named.RangeAddress.LastAddress.RowNumber, named.RangeAddress.LastAddress.ColumnNumber, RangeKind.Cells);
            }
            IXLRange area;
            try { area = ws.X.Range(text); }
            catch (Exception ex) { throw new COMException("无效的单元格引用: " + text, ex); }
            if (area == null) throw new COMException("无效的单元格引用: " + text);
            return new Range(ws, area.RangeAddress.FirstAddress.RowNumber, area.RangeAddress.FirstAddress.ColumnNumber,
                area.RangeAddress.LastAddress.RowNumber, area.RangeAddress.LastAddress.ColumnNumber, RangeKind.Cells);
        }

        internal static object FromCell(IXLCell cell)
        {
            XLCellValue v = cell.Value;
            switch (v.Type)
            {
                case XLDataType.Blank: return null;
                case XLDataType.Boolean: return v.GetBoolean();
                case XLDataType.Number: return v.GetNumber();
                case XLDataType.Text: return v.GetText();
                case XLDataType.DateTime: return v.GetDateTime();
                case XLDataType.TimeSpan: return v.GetTimeSpan().TotalDays;
                // Error cells come back as their text here, while Excel returns an Int32 error
                // code for them.
                default: return v.ToString();
            }
        }

        /// <summary>As Excel takes a value: a number typed as text becomes a number unless the cell is formatted as text.</summary>
        internal static void ToCell(IXLCell cell, object value)
        {
            double d;
            if (value == null || value is DBNull) cell.Value = Blank.Value;
            else if (value is string s)
            {
                if (s.StartsWith("=") && s.Length > 1) cell.FormulaA1 = s.Substring(1);
                else if (cell.Style.NumberFormat.Format != "@" && s.Trim().Length > 0
                    && double.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out d)) cell.Value = d;
                else cell.Value = s;
            }
            else if (value is bool b) cell.Value = b;
            else if (value is DateTime dt) cell.Value = dt;
            else if (value is IConvertible && !(value is char)) cell.Value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            else cell.Value = Convert.ToString(value);
        }

        internal static int ToOle(XLColor color)
        {
            // Theme and indexed colours give 0, that is black, where Excel's Color returns the RGB
            // value they resolve to.
            if (!color.HasValue || color.ColorType != XLColorType.Color) return 0;
            System.Drawing.Color c = color.Color;
            return c.R | (c.G << 8) | (c.B << 16);
        }

        internal static XLColor FromOle(int ole)
        {
            return XLColor.FromArgb(ole & 0xFF, (ole >> 8) & 0xFF, (ole >> 16) & 0xFF);
        }
    }
}
