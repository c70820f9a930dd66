// Stand-in for Word's interop (not the real interop; a plain in-memory Word for running the add-in here): tables, borders, shading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("0002094D-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Tables
    {
        int Count { get; }
        Table this[int Index] { get; }
        Table Add(Range Range, int NumRows, int NumColumns, [In, Optional] ref object DefaultTableBehavior, [In, Optional] ref object AutoFitBehavior);
    }

    // A document's tables (or those a range touches) in text order.
    public class TablesClass : Tables
    {
        readonly DocumentClass d;
        readonly RangeClass r;

        internal TablesClass(DocumentClass d, RangeClass r)
        {
            this.d = d;
            this.r = r;
        }

        List<TableClass> List()
        {
            return d.TableList.Where(t => t.A.e > t.A.s && (r == null ? t.A.st == d.Main : t.A.st == r.st && t.A.s < Math.Max(r.e, r.s + 1) && t.A.e > r.s)).OrderBy(t => t.A.s).ToList();
        }

        public int Count => List().Count;
        public Table this[int Index] => StandIn.Item(List(), Index);

        // The table replaces the range and starts a paragraph of its own; the text after it stays the paragraph that follows.
        // New tables have single borders (Word's "Table Grid") and columns sharing the text width.
        public Table Add(Range Range, int NumRows, int NumColumns, object DefaultTableBehavior = null, object AutoFitBehavior = null)
        {
            var at = (RangeClass)Range;
            Story st = at.st;
            using (d.Op(st))
            {
                if (at.s < at.e) st.Replace(at.s, at.e, "", null);
                int p = Math.Min(at.s, st.Length - 1);
                if (p > st.ParaStart(p))
                {
                    st.Replace(p, p, "\r", null);
                    p++;
                }
                string text = string.Concat(Enumerable.Repeat(new string(Story.CellEnd, NumColumns) + Story.RowEnd, NumRows));
                st.Splice(p, p, text, st.Inherit(p), st.P[st.MarkAt(p)]);
                var ps = new PageSetupClass(() => new List<SectionData> { d.SectionList().First(x => st.MainPos(p) < x.End || x.End == d.Main.Length).Data });
                float width = ps.PageWidth - ps.LeftMargin - ps.RightMargin;
                var t = new TableClass(width, Enumerable.Repeat(width / NumColumns, NumColumns).ToList()) { A = new RangeClass(st, p, p + text.Length) { Sticky = true } };
                d.TableList.Add(t);
                t.Borders.Enable = 1;
                if (StandIn.Given(AutoFitBehavior)) t.AutoFitBehavior(StandIn.Arg(AutoFitBehavior, WdAutoFitBehavior.wdAutoFitWindow));
                return t;
            }
        }

        Table Tables.Add(Range Range, int NumRows, int NumColumns, ref object DefaultTableBehavior, ref object AutoFitBehavior) => Add(Range, NumRows, NumColumns, DefaultTableBehavior, AutoFitBehavior);
    }

    [ComImport, Guid("00020951-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Table
    {
        Range Range { get; }
        Cell Cell(int Row, int Column);
        Rows Rows { get; }
        Columns Columns { get; }
        Borders Borders { get; }
        Shading Shading { get; }
        void AutoFitBehavior(WdAutoFitBehavior Behavior);
        void Delete();
    }

    // A table is its text: each cell's text ends with a cell mark and each row with a row mark; table, row and cell
    // formatting is kept with those characters, column widths with the table.
    public class TableClass : Anchored, Table
    {
        internal readonly float TextWidth;
        internal readonly List<float> Widths;

        internal TableClass(float textWidth, List<float> widths)
        {
            TextWidth = textWidth;
            Widths = widths;
        }

        internal Story St => A.st;

        // Rows with their cells, each cell as the position of its cell mark.
        internal List<List<int>> Grid()
        {
            var rows = new List<List<int>>();
            var cells = new List<int>();
            for (int i = A.s; i < A.e; i++)
            {
                char c = St.T[i];
                if (c == Story.CellEnd) cells.Add(i);
                else if (c == Story.RowEnd)
                {
                    cells.Add(i);
                    rows.Add(cells);
                    cells = new List<int>();
                }
            }
            return rows;
        }

        // Where the cell or row whose mark is at `mark` starts.
        internal int StartOf(int mark, bool row)
        {
            int i = mark - 1;
            while (i >= A.s && St.T[i] != Story.RowEnd && (row || St.T[i] != Story.CellEnd)) i--;
            return i + 1;
        }

        public Range Range => new RangeClass(St, A.s, A.e);

        public Cell Cell(int Row, int Column)
        {
            List<int> row = StandIn.Item(Grid(), Row);
            if (Column < 1 || Column >= row.Count) throw StandIn.NoMember();
            return new CellClass(this, row[Column - 1]);
        }

        public Rows Rows => new RowsClass(this);
        public Columns Columns => new ColumnsClass(this);
        public Borders Borders => new BordersClass(new Bag((RangeClass)Range, false));
        public Shading Shading => new ShadingClass(new Bag((RangeClass)Range, false));

        // Window: the columns keep their proportions and fill the text width.
        public void AutoFitBehavior(WdAutoFitBehavior Behavior)
        {
            if (Behavior != WdAutoFitBehavior.wdAutoFitWindow) return;
            float sum = Widths.Sum();
            for (int i = 0; i < Widths.Count; i++) Widths[i] = Widths[i] * TextWidth / sum;
        }

        public void Delete()
        {
            using (St.Doc.Op(St))
            {
                St.Splice(A.s, A.e, "", Props.Empty, Props.Empty);
                St.Doc.TableList.Remove(this);
            }
        }
    }

    [ComImport, Guid("0002094C-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Rows : IEnumerable
    {
        int Count { get; }
        Row this[int Index] { get; }
        int AllowBreakAcrossPages { get; set; }
        Row Add([In, Optional] ref object BeforeRow);
        new IEnumerator GetEnumerator();
    }

    public class RowsClass : Rows
    {
        readonly TableClass t;

        internal RowsClass(TableClass t)
        {
            this.t = t;
        }

        List<Row> List() => t.Grid().Select(r => (Row)new RowClass(t, r.Last())).ToList();

        public int Count => t.Grid().Count;
        public Row this[int Index] => StandIn.Item(List(), Index);
        public IEnumerator GetEnumerator() => List().GetEnumerator();

        public int AllowBreakAcrossPages
        {
            get => new Bag((RangeClass)t.Range, false).Get("AllowBreak", -1);
            set => new Bag((RangeClass)t.Range, false).Set("AllowBreak", value);
        }

        // A new row like the last one (or the one it goes before), with empty cells.
        public Row Add(object BeforeRow = null)
        {
            var grid = t.Grid();
            var before = BeforeRow as RowClass;
            List<int> like = before != null ? grid.First(r => r.Last() == before.A.s) : grid.Last();
            int p = before != null ? t.StartOf(before.A.s, true) : t.A.e, start = t.A.s, end = t.A.e;
            string text = new string(Story.CellEnd, like.Count - 1) + Story.RowEnd;
            using (t.St.Doc.Op(t.St))
            {
                t.St.Splice(p, p, text, t.St.C[like.Last()], t.St.P[like.Last()]);
            }
            t.A.s = start;
            t.A.e = end + text.Length;
            return new RowClass(t, p + text.Length - 1);
        }

        Row Rows.Add(ref object BeforeRow) => Add(BeforeRow);
    }

    [ComImport, Guid("00020950-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Row
    {
        Range Range { get; }
        Borders Borders { get; }
        Shading Shading { get; }
        int HeadingFormat { get; set; }
    }

    // A row, followed by its row mark.
    public class RowClass : Anchored, Row
    {
        readonly TableClass t;

        internal RowClass(TableClass t, int mark)
        {
            this.t = t;
            A = new RangeClass(t.St, mark, mark + 1);
        }

        public Range Range => new RangeClass(t.St, t.StartOf(A.s, true), A.e);
        public Borders Borders => new BordersClass(new Bag((RangeClass)Range, false));
        public Shading Shading => new ShadingClass(new Bag((RangeClass)Range, false));

        public int HeadingFormat
        {
            get => new Bag((RangeClass)Range, false).Get("HeadingFormat", 0);
            set => new Bag((RangeClass)Range, false).Set("HeadingFormat", value);
        }
    }

    [ComImport, Guid("0002094B-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Columns
    {
        int Count { get; }
        Column this[int Index] { get; }
        void DistributeWidth();
    }

    public class ColumnsClass : Columns
    {
        readonly TableClass t;

        internal ColumnsClass(TableClass t)
        {
            this.t = t;
        }

        public int Count => t.Widths.Count;

        public Column this[int Index]
        {
            get
            {
                if (Index < 1 || Index > t.Widths.Count) throw StandIn.NoMember();
                return new ColumnClass(t, Index - 1);
            }
        }

        public void DistributeWidth()
        {
            float avg = t.Widths.Average();
            for (int i = 0; i < t.Widths.Count; i++) t.Widths[i] = avg;
        }
    }

    [ComImport, Guid("0002094F-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Column
    {
        void SetWidth(float ColumnWidth, WdRulerStyle RulerStyle);
    }

    public class ColumnClass : Column
    {
        readonly TableClass t;
        readonly int i;

        internal ColumnClass(TableClass t, int i)
        {
            this.t = t;
            this.i = i;
        }

        public void SetWidth(float ColumnWidth, WdRulerStyle RulerStyle) => t.Widths[i] = ColumnWidth;
    }

    [ComImport, Guid("0002094E-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Cell
    {
        Range Range { get; }
        Shading Shading { get; }
        void Merge(Cell MergeTo);
    }

    // A cell, followed by its cell mark; its Range runs from the cell's start to after the mark, as Word's does.
    public class CellClass : Anchored, Cell
    {
        readonly TableClass t;

        internal CellClass(TableClass t, int mark)
        {
            this.t = t;
            A = new RangeClass(t.St, mark, mark + 1);
        }

        public Range Range => new RangeClass(t.St, t.StartOf(A.s, false), A.e);
        public Shading Shading => new ShadingClass(new Bag((RangeClass)Range, false));

        // Merges the cells from this one to MergeTo (in one row): their texts, those not empty, become paragraphs of one cell.
        public void Merge(Cell MergeTo)
        {
            var other = (CellClass)MergeTo;
            CellClass a = A.s <= other.A.s ? this : other, b = a == this ? other : this;
            if (t.StartOf(a.A.s, true) != t.StartOf(b.A.s, true)) throw StandIn.Err(5992, "Cannot merge cells of different rows in this stand-in for Word.");
            int start = t.StartOf(a.A.s, false), end = b.A.s;
            string text = string.Join("\r", t.St.T.ToString(start, end - start).Split(Story.CellEnd).Where(x => x.Length > 0));
            using (t.St.Doc.Op(t.St))
            {
                t.St.Splice(start, end, text, t.St.C[start], t.St.P[a.A.s]);
            }
            a.A.s = b.A.s;
            a.A.e = b.A.e;
        }
    }

    [ComImport, Guid("0002093C-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Borders
    {
        Border this[WdBorderType Index] { get; }
        int Enable { get; set; }
    }

    // Borders (top, left, bottom, right, inside horizontal, inside vertical), kept with the characters they belong to.
    public class BordersClass : Borders
    {
        readonly Bag b;

        internal BordersClass(Bag b)
        {
            this.b = b;
        }

        public Border this[WdBorderType Index] => new BorderClass(b, (int)Index);

        public int Enable
        {
            get => Enumerable.Range(1, 4).All(i => this[(WdBorderType)(-i)].LineStyle != WdLineStyle.wdLineStyleNone) ? 1 : 0;
            set => b.Change(p => Enumerable.Range(1, 6).Aggregate(p, (q, i) => q.With("Border" + -i, value != 0 ? WdLineStyle.wdLineStyleSingle : WdLineStyle.wdLineStyleNone)));
        }
    }

    [ComImport, Guid("0002093B-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Border
    {
        WdLineStyle LineStyle { get; set; }
        WdLineWidth LineWidth { get; set; }
    }

    public class BorderClass : Border
    {
        readonly Bag b;
        readonly int type;

        internal BorderClass(Bag b, int type)
        {
            this.b = b;
            this.type = type;
        }

        public WdLineStyle LineStyle { get => b.Get("Border" + type, WdLineStyle.wdLineStyleNone); set => b.Set("Border" + type, value); }
        public WdLineWidth LineWidth { get => b.Get("BorderWidth" + type, (WdLineWidth)4); set => b.Set("BorderWidth" + type, value); }
    }

    [ComImport, Guid("0002093A-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Shading
    {
        WdColor BackgroundPatternColor { get; set; }
    }

    public class ShadingClass : Shading
    {
        readonly Bag b;

        internal ShadingClass(Bag b)
        {
            this.b = b;
        }

        public WdColor BackgroundPatternColor { get => b.Get("Shading", WdColor.wdColorAutomatic); set => b.Set("Shading", value); }
    }
}
