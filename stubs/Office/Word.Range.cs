// Stand-in for Word's interop (not the real interop; a plain in-memory Word for running the add-in here): Range, Selection, paragraphs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("0002095E-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Range
    {
        string Text { get; set; }
        Font Font { get; }
        ParagraphFormat ParagraphFormat { get; }
        int Start { get; set; }
        int End { get; set; }
        Find Find { get; }
        Paragraphs Paragraphs { get; }
        void Collapse([In, Optional] ref object Direction);
        Range Duplicate { get; }
        void InsertBreak([In, Optional] ref object Type);
        int Delete([In, Optional] ref object Unit, [In, Optional] ref object Count);
        Sections Sections { get; }
        Characters Characters { get; }
        void InsertParagraphBefore();
        void InsertParagraphAfter();
        void InsertAfter(string Text);
        void InsertBefore(string Text);
        void Select();
        object get_Information(WdInformation Type);
        WdColorIndex HighlightColorIndex { get; set; }
        Borders Borders { get; }
        Comments Comments { get; }
        Sentences Sentences { get; }
        object Style { get; set; }
        WdCharacterCase Case { get; set; }
        Document Document { get; }
        Fields Fields { get; }
        ShapeRange ShapeRange { get; }
        void Sort([In, Optional] ref object ExcludeHeader);
    }

    [ComImport, Guid("00020975-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Selection
    {
        string Text { get; set; }
        Font Font { get; }
        ParagraphFormat ParagraphFormat { get; }
        int Start { get; }
        int End { get; }
        Paragraphs Paragraphs { get; }
        Range Range { get; }
        void TypeText(string Text);
        void TypeParagraph();
        Tables Tables { get; }
        object get_Information(WdInformation Type);
        SelectionInformation Information { get; }
        int Delete([In, Optional] ref object Unit, [In, Optional] ref object Count);
        Comments Comments { get; }
        void InsertBreak([In, Optional] ref object Type);
        Sections Sections { get; }
        WdSelectionType Type { get; }
        void ClearFormatting();
        void SetRange(int Start, int End);
    }

    // Word's Selection.Information[...] is an indexed property, which C# can't declare; this gives the same call shape.
    public sealed class SelectionInformation
    {
        readonly RangeClass r;

        internal SelectionInformation(RangeClass r)
        {
            this.r = r;
        }

        public object this[WdInformation Type] => r.get_Information(Type);
    }

    public class RangeClass : Range
    {
        internal Story st;
        internal int s, e;
        internal bool Sticky;
        FindClass find;

        internal RangeClass(Story story, int start, int end)
        {
            st = story;
            s = Math.Max(0, Math.Min(start, story.Length));
            e = Math.Max(s, Math.Min(end, story.Length));
            story.Track(this);
        }

        public string Text
        {
            get => st.Text(s, e);
            set => st.Replace(s, e, value, this);
        }

        public Font Font => new FontClass(new Bag(this, false));

        public ParagraphFormat ParagraphFormat => new ParagraphFormatClass(this);

        public int Start
        {
            get => s;
            set { s = Math.Max(0, Math.Min(value, st.Length)); e = Math.Max(e, s); }
        }

        public int End
        {
            get => e;
            set { e = Math.Max(0, Math.Min(value, st.Length)); s = Math.Min(s, e); }
        }

        public Find Find => find ?? (find = new FindClass(this));

        public Paragraphs Paragraphs => new ParagraphsClass(st, this);

        public virtual void Collapse(object Direction = null)
        {
            if (StandIn.Arg(Direction, WdCollapseDirection.wdCollapseStart) == WdCollapseDirection.wdCollapseEnd) s = e;
            else e = s;
        }

        void Range.Collapse(ref object Direction) => Collapse(Direction);

        public Range Duplicate => new RangeClass(st, s, e);

        // Replaces the range with a page break or a (next page) section break; the range ends up just after it.
        public void InsertBreak(object Type = null)
        {
            var type = StandIn.Arg(Type, WdBreakType.wdPageBreak);
            using (st.Doc.Op(st))
            {
                if (s < e) st.Replace(s, e, "", this);
                int p = Math.Min(s, st.Length - 1);
                Props c = st.Inherit(p);
                if (type == WdBreakType.wdSectionBreakNextPage)
                {
                    if (st != st.Doc.Main) throw StandIn.Err(4605, "This method or property is not available because the object refers to a header or footer.");
                    c = c.With("Sect", st.Doc.SectionList().First(x => p < x.End).Data.Split());
                }
                st.Splice(p, p, "\f", c, st.P[st.MarkAt(p)]);
                s = e = p + 1;
            }
        }

        void Range.InsertBreak(ref object Type) => InsertBreak(Type);

        // Sorts the paragraphs the range touches by their text (Word's default: ascending, case-insensitive), each keeping its
        // formatting; with ExcludeHeader the first of them stays where it is.
        public void Sort(object ExcludeHeader = null)
        {
            List<int> marks = st.ParaMarks(s, e).ToList();
            if (StandIn.Arg(ExcludeHeader, false)) marks.RemoveAt(0);
            if (marks.Count < 2) return;
            var paras = marks.Select(m => new { S = st.ParaStart(m), E = m + 1 }).ToList();
            var changes = new List<(int I, char Ch, Props C, Props P)>();
            int at = paras[0].S;
            foreach (var p in paras.OrderBy(p => st.T.ToString(p.S, p.E - p.S), StringComparer.CurrentCultureIgnoreCase))
            {
                for (int i = p.S; i < p.E; i++) changes.Add((at++, st.T[i], st.C[i], st.P[i]));
            }
            using (st.Doc.Op(st))
            {
                st.Put(changes);
            }
        }

        void Range.Sort(ref object ExcludeHeader) => Sort(ExcludeHeader);

        public int Delete(object Unit = null, object Count = null)
        {
            int a = s, b = e;
            if (a == b)
            {
                int n = StandIn.Arg(Count, 1);
                if (n >= 0) b = Math.Min(a + n, st.Length - 1);
                else a = Math.Max(0, a + n);
            }
            int before = st.Length;
            st.Replace(a, b, "", null);
            s = e = a;
            return before - st.Length;
        }

        int Range.Delete(ref object Unit, ref object Count) => Delete(Unit, Count);

        public Sections Sections => new SectionsClass(st.Doc, this);

        public Characters Characters => new CharactersClass(this);

        public void InsertParagraphBefore() => InsertBefore("\r");

        public void InsertParagraphAfter() => InsertAfter("\r");

        public void InsertBefore(string text)
        {
            int end = e;
            int n = st.Replace(s, s, text, this);
            e = end + n;
        }

        public void InsertAfter(string text)
        {
            int start = s, end = e;
            int pos = Math.Min(e, st.Length - 1);
            int n = st.Replace(pos, pos, text, null);
            s = Math.Min(start, pos);
            e = Math.Max(end + (end > pos ? n : 0), pos + n);
        }

        public virtual void Select()
        {
            SelectionClass sel = st.Doc.Window.Sel;
            sel.Move(st, s, e);
        }

        public object get_Information(WdInformation Type)
        {
            DocumentClass d = st.Doc;
            int pos = st.MainPos(e > s ? e - 1 : s);
            switch (Type)
            {
                case WdInformation.wdActiveEndAdjustedPageNumber: return d.AdjustedPage(pos);
                case WdInformation.wdActiveEndSectionNumber: return d.SectionList().FindIndex(x => pos < x.End) + 1;
                case WdInformation.wdActiveEndPageNumber: return d.PageOf(pos);
                case WdInformation.wdNumberOfPagesInDocument: return d.PageStarts().Length;
                case WdInformation.wdWithInTable: return d.TableList.Any(t => t.A.st == st && t.A.s <= s && s < t.A.e);
            }
            throw new ArgumentException("Information " + Type + " is not kept by this stand-in for Word.");
        }

        public WdColorIndex HighlightColorIndex
        {
            get => new Bag(this, false).Get("Highlight", WdColorIndex.wdNoHighlight);
            set => new Bag(this, false).Set("Highlight", value);
        }

        public Borders Borders => new BordersClass(new Bag(this, true));

        public Comments Comments => new CommentsClass(st.Doc, this, null);

        public Sentences Sentences => new SentencesClass(this);

        public object Style
        {
            get => st.Doc.StyleOf(new Bag(this, true).Get("Style", "Normal"));
            set => new Bag(this, true).Set("Style", StyleClass.NameOf(value));
        }

        public WdCharacterCase Case
        {
            get
            {
                string t = Text;
                return t == t.ToUpperInvariant() ? WdCharacterCase.wdUpperCase : t == t.ToLowerInvariant() ? WdCharacterCase.wdLowerCase : (WdCharacterCase)StandIn.Undefined;
            }
            set
            {
                char[] t = st.T.ToString(s, e - s).ToCharArray();
                bool sentence = true;
                for (int i = 0; i < t.Length; i++)
                {
                    char ch = t[i];
                    bool wordStart = i == 0 || !char.IsLetterOrDigit(t[i - 1]) && t[i - 1] != '\'';
                    bool upper = value == WdCharacterCase.wdUpperCase || value == WdCharacterCase.wdTitleWord && wordStart || value == WdCharacterCase.wdTitleSentence && sentence;
                    t[i] = upper ? char.ToUpper(ch) : char.ToLower(ch);
                    if (char.IsLetterOrDigit(ch)) sentence = false;
                    if (ch == '.' || ch == '!' || ch == '?' || st.IsMark(s + i)) sentence = true;
                }
                using (st.Doc.Op(st))
                {
                    st.Put(t.Select((ch, i) => (s + i, ch, st.C[s + i], st.P[s + i])).ToList());
                }
            }
        }

        public Document Document => st.Doc;

        public Fields Fields => new FieldsClass(this);

        public ShapeRange ShapeRange => new ShapeRangeClass();
    }

    // The selection of a document's window: a range of that document that moves when selected, and tells the application.
    public class SelectionClass : RangeClass, Selection
    {
        internal SelectionClass(Story story) : base(story, 0, 0)
        {
        }

        internal void Move(Story story, int start, int end)
        {
            if (story != st)
            {
                st.Untrack(this);
                st = story;
                story.Track(this);
            }
            s = Math.Max(0, Math.Min(start, st.Length));
            e = Math.Max(s, Math.Min(end, st.Length));
            st.Doc.App.OnSelectionChange(this);
        }

        public void SetRange(int Start, int End) => Move(st, Start, End);

        public override void Select() => Move(st, s, e);

        public override void Collapse(object Direction = null)
        {
            base.Collapse(Direction);
            Move(st, s, e);
        }

        public Range Range => new RangeClass(st, s, e);

        public void TypeText(string Text)
        {
            int n = st.Replace(s, e, Text, this);
            Move(st, s + n, s + n);
        }

        public void TypeParagraph() => TypeText("\r");

        public Tables Tables => new TablesClass(st.Doc, this);

        public SelectionInformation Information => new SelectionInformation(this);

        public WdSelectionType Type => s == e ? WdSelectionType.wdSelectionIP : WdSelectionType.wdSelectionNormal;

        public void ClearFormatting()
        {
            new Bag(this, false).Change(p => Story.FontKeys.Aggregate(p, (q, k) => q.ContainsKey(k) ? q.With(k, null) : q));
            new Bag(this, true).Change(p => Props.Empty);
        }

        int Selection.Delete(ref object Unit, ref object Count) => Delete(Unit, Count);

        void Selection.InsertBreak(ref object Type) => InsertBreak(Type);
    }

    [ComImport, Guid("00020952-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Font
    {
        int Bold { get; set; }
        int Italic { get; set; }
        WdUnderline Underline { get; set; }
        int StrikeThrough { get; set; }
        float Size { get; set; }
        string Name { get; set; }
        WdColorIndex ColorIndex { get; set; }
        WdColor Color { get; set; }
        int Superscript { get; set; }
        int Subscript { get; set; }
    }

    public class FontClass : Font
    {
        readonly Bag b;

        internal FontClass(Bag b)
        {
            this.b = b;
        }

        public int Bold { get => b.Get("Bold", 0); set => b.Set("Bold", value); }
        public int Italic { get => b.Get("Italic", 0); set => b.Set("Italic", value); }
        public WdUnderline Underline { get => b.Get("Underline", WdUnderline.wdUnderlineNone); set => b.Set("Underline", value); }
        public int StrikeThrough { get => b.Get("StrikeThrough", 0); set => b.Set("StrikeThrough", value); }
        public float Size { get => b.Get("Size", 11f); set => b.Set("Size", value); }
        public string Name { get => b.Get("Name", "Calibri"); set => b.Set("Name", value); }
        public WdColorIndex ColorIndex { get => b.Get("ColorIndex", WdColorIndex.wdAuto); set => b.Set("ColorIndex", value); }
        public WdColor Color { get => b.Get("Color", WdColor.wdColorAutomatic); set => b.Set("Color", value); }
        public int Superscript { get => b.Get("Superscript", 0); set => b.Set("Superscript", value); }
        public int Subscript { get => b.Get("Subscript", 0); set => b.Set("Subscript", value); }
    }

    [ComImport, Guid("00020953-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ParagraphFormat
    {
        WdParagraphAlignment Alignment { get; set; }
        float SpaceBefore { get; set; }
        float SpaceAfter { get; set; }
        WdLineSpacing LineSpacingRule { get; set; }
        float LineSpacing { get; set; }
        float LeftIndent { get; set; }
        float RightIndent { get; set; }
        float FirstLineIndent { get; set; }
        TabStops TabStops { get; }
        object Style { get; set; }
        void Reset();
    }

    // Paragraph formatting of the paragraphs a range touches (Word's defaults for a new Normal paragraph until set).
    public class ParagraphFormatClass : ParagraphFormat
    {
        readonly RangeClass r;
        readonly Bag b;

        internal ParagraphFormatClass(RangeClass r)
        {
            this.r = r;
            b = new Bag(r, true);
        }

        public WdParagraphAlignment Alignment { get => b.Get("Alignment", WdParagraphAlignment.wdAlignParagraphLeft); set => b.Set("Alignment", value); }
        public float SpaceBefore { get => b.Get("SpaceBefore", 0f); set => b.Set("SpaceBefore", value); }
        public float SpaceAfter { get => b.Get("SpaceAfter", 8f); set => b.Set("SpaceAfter", value); }
        public float LeftIndent { get => b.Get("LeftIndent", 0f); set => b.Set("LeftIndent", value); }
        public float RightIndent { get => b.Get("RightIndent", 0f); set => b.Set("RightIndent", value); }
        public float FirstLineIndent { get => b.Get("FirstLineIndent", 0f); set => b.Set("FirstLineIndent", value); }

        // Single, 1.5 and double lines set LineSpacing to 12, 18 and 24 points; a LineSpacing of their own makes them "multiple".
        public WdLineSpacing LineSpacingRule
        {
            get => b.Get("LineSpacingRule", WdLineSpacing.wdLineSpaceMultiple);
            set
            {
                b.Change(p => p.With("LineSpacingRule", value).With("LineSpacing", value == WdLineSpacing.wdLineSpace1pt5 ? 18f : value == WdLineSpacing.wdLineSpaceDouble ? 24f : value == WdLineSpacing.wdLineSpaceSingle ? 12f : p.Get("LineSpacing", 12.95f)));
            }
        }

        public float LineSpacing
        {
            get => b.Get("LineSpacing", 12.95f);
            set => b.Change(p => (WdLineSpacing)p.Get("LineSpacingRule", WdLineSpacing.wdLineSpaceMultiple) <= WdLineSpacing.wdLineSpaceDouble ? p.With("LineSpacing", value).With("LineSpacingRule", WdLineSpacing.wdLineSpaceMultiple) : p.With("LineSpacing", value));
        }

        public TabStops TabStops => new TabStopsClass(b);

        public object Style
        {
            get => r.Style;
            set => r.Style = value;
        }

        public void Reset() => b.Change(p => Props.Empty.With("Style", p.Get("Style", null)));
    }

    [ComImport, Guid("00020955-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface TabStops
    {
        TabStop Add(float Position, [In, Optional] ref object Alignment, [In, Optional] ref object Leader);
        void ClearAll();
    }

    [ComImport, Guid("00020954-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface TabStop
    {
    }

    // Tab stops of a paragraph, kept with its formatting as a list ordered by position.
    public class TabStopsClass : TabStops
    {
        readonly Bag b;

        internal TabStopsClass(Bag b)
        {
            this.b = b;
        }

        public TabStop Add(float Position, object Alignment = null, object Leader = null)
        {
            var tab = new TabStopClass { Position = Position, Alignment = StandIn.Arg(Alignment, WdTabAlignment.wdAlignTabLeft), Leader = StandIn.Arg(Leader, WdTabLeader.wdTabLeaderSpaces) };
            b.Change(p => p.With("Tabs", ((TabStopClass[])p.Get("Tabs", new TabStopClass[0])).Where(t => t.Position != Position).Concat(new[] { tab }).OrderBy(t => t.Position).ToArray()));
            return tab;
        }

        TabStop TabStops.Add(float Position, ref object Alignment, ref object Leader) => Add(Position, Alignment, Leader);

        public void ClearAll() => b.Change(p => p.With("Tabs", null));
    }

    public class TabStopClass : TabStop
    {
        internal float Position;
        internal WdTabAlignment Alignment;
        internal WdTabLeader Leader;
    }

    [ComImport, Guid("0002092C-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Style
    {
        string NameLocal { get; }
    }

    // A paragraph style, known by its name (a style that is set is what is read back; it carries no formatting here).
    public class StyleClass : Style
    {
        internal StyleClass(string name)
        {
            NameLocal = name;
        }

        public string NameLocal { get; }

        internal static string NameOf(object style)
        {
            if (style is Style st) return st.NameLocal;
            if (style is string name) return name;
            int n = StandIn.Arg(style, 0);
            return n == -1 ? "Normal" : n <= -2 && n >= -10 ? "Heading " + (-1 - n) : throw StandIn.Err(5834, "Item with specified name does not exist.");
        }
    }

    [ComImport, Guid("00020958-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Paragraphs : IEnumerable
    {
        int Count { get; }
        Paragraph this[int Index] { get; }
        Paragraph Add([In, Optional] ref object Range);
        new IEnumerator GetEnumerator();
    }

    // The paragraphs a range touches (or all of a story's), counted from its paragraph marks.
    public class ParagraphsClass : Paragraphs
    {
        readonly Story st;
        readonly RangeClass r;

        internal ParagraphsClass(Story st, RangeClass r)
        {
            this.st = st;
            this.r = r;
        }

        List<int> Marks() => (r == null ? st.Marks : st.ParaMarks(r.s, r.e)).ToList();

        public int Count => Marks().Count;

        public Paragraph this[int Index]
        {
            get
            {
                int m = StandIn.Item(Marks(), Index);
                return new ParagraphClass(st, st.ParaStart(m), m + 1);
            }
        }

        // A new empty paragraph before Range, or after the last paragraph of the collection.
        public Paragraph Add(object Range = null)
        {
            if (Range is RangeClass at)
            {
                int p = st.ParaStart(at.s);
                st.Replace(p, p, "\r", null);
                return new ParagraphClass(st, p, p + 1);
            }
            var last = Marks().Last();
            st.Replace(last, last, "\r", null);
            return new ParagraphClass(st, last + 1, st.MarkAt(last + 1) + 1);
        }

        Paragraph Paragraphs.Add(ref object Range) => Add(Range);

        public IEnumerator GetEnumerator()
        {
            for (var p = (ParagraphClass)this[1]; p != null && (r == null || p.A.s <= st.ParaStart(Math.Max(r.s, r.e - 1))); p = (ParagraphClass)p.Next())
            {
                yield return p;
            }
        }
    }

    [ComImport, Guid("00020957-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Paragraph
    {
        Range Range { get; }
        ParagraphFormat Format { get; }
        Paragraph Next([In, Optional] ref object Count);
        Paragraph Previous([In, Optional] ref object Count);
        WdOutlineLevel OutlineLevel { get; set; }
        object Style { get; set; }
    }

    // A paragraph, followed through edits by a range over it; its Range is the whole paragraph holding that range's start.
    public class ParagraphClass : Anchored, Paragraph
    {
        internal ParagraphClass(Story st, int start, int end)
        {
            A = new RangeClass(st, start, end);
        }

        public Range Range => new RangeClass(A.st, A.st.ParaStart(A.s), A.st.MarkAt(A.s) + 1);

        public ParagraphFormat Format => new ParagraphFormatClass((RangeClass)Range);

        public Paragraph Next(object Count = null)
        {
            int pos = A.s;
            for (int i = StandIn.Arg(Count, 1); i > 0; i--)
            {
                pos = A.st.MarkAt(pos) + 1;
                if (pos >= A.st.Length) return null;
            }
            return new ParagraphClass(A.st, pos, A.st.MarkAt(pos) + 1);
        }

        Paragraph Paragraph.Next(ref object Count) => Next(Count);

        public Paragraph Previous(object Count = null)
        {
            int pos = A.st.ParaStart(A.s);
            for (int i = StandIn.Arg(Count, 1); i > 0; i--)
            {
                if (pos == 0) return null;
                pos = A.st.ParaStart(pos - 1);
            }
            return new ParagraphClass(A.st, pos, A.st.MarkAt(pos) + 1);
        }

        Paragraph Paragraph.Previous(ref object Count) => Previous(Count);

        // The level set on the paragraph, else its heading style's ("Heading n", or Indonesian Word's "Judul n"), else body text.
        public WdOutlineLevel OutlineLevel
        {
            get
            {
                var b = new Bag((RangeClass)Range, true);
                object level = b.Get<object>("OutlineLevel", null);
                if (level != null) return (WdOutlineLevel)level;
                Match m = Regex.Match(b.Get("Style", "Normal"), @"^(Heading|Judul) ([1-9])$");
                return m.Success ? (WdOutlineLevel)int.Parse(m.Groups[2].Value) : WdOutlineLevel.wdOutlineLevelBodyText;
            }
            set => new Bag((RangeClass)Range, true).Set("OutlineLevel", value);
        }

        public object Style
        {
            get => Range.Style;
            set => Range.Style = value;
        }
    }

    [ComImport, Guid("0002095D-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Characters
    {
        int Count { get; }
    }

    public class CharactersClass : Characters
    {
        readonly RangeClass r;

        internal CharactersClass(RangeClass r)
        {
            this.r = r;
        }

        public int Count => r.e - r.s;
    }

    [ComImport, Guid("0002095C-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Sentences
    {
        int Count { get; }
        Range this[int Index] { get; }
    }

    // Sentences of a range: each runs to a full stop, question or exclamation mark with the spaces after it, or to a paragraph end.
    public class SentencesClass : Sentences
    {
        readonly RangeClass r;

        internal SentencesClass(RangeClass r)
        {
            this.r = r;
        }

        List<RangeClass> List()
        {
            var list = new List<RangeClass>();
            string t = r.st.T.ToString(r.s, r.e - r.s);
            foreach (Match m in Regex.Matches(t, @"[^\r\a\uE007]+?(?:[.!?]+[""')\]]*[ \t]+|[.!?]+[""')\]]*(?=[\r\a\uE007]|$)|$|(?=[\r\a\uE007]))[\r\a\uE007]?|[\r\a\uE007]"))
            {
                if (m.Length > 0) list.Add(new RangeClass(r.st, r.s + m.Index, r.s + m.Index + m.Length));
            }
            return list;
        }

        public int Count => List().Count;

        public Range this[int Index] => StandIn.Item(List(), Index);
    }
}
