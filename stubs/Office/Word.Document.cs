// Stand-in for Word's interop (not the real interop; a plain in-memory Word for running the add-in here): Document, its pages, undo and PDF export.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("0002096B-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Document
    {
        Application Application { get; }
        string Name { get; }
        string FullName { get; }
        string Path { get; }
        Range Content { get; }
        Range Range([In, Optional] ref object Start, [In, Optional] ref object End);
        Paragraphs Paragraphs { get; }
        Sections Sections { get; }
        PageSetup PageSetup { get; }
        Tables Tables { get; }
        InlineShapes InlineShapes { get; }
        Comments Comments { get; }
        Hyperlinks Hyperlinks { get; }
        Footnotes Footnotes { get; }
        TablesOfContents TablesOfContents { get; }
        TablesOfFigures TablesOfFigures { get; }
        bool TrackRevisions { get; set; }
        Revisions Revisions { get; }
        void Activate();
        int ComputeStatistics(WdStatistic Statistic, [In, Optional] ref object IncludeFootnotesAndEndnotes);
        Range GoTo([In, Optional] ref object What, [In, Optional] ref object Which, [In, Optional] ref object Count, [In, Optional] ref object Name);
        object GetCrossReferenceItems([In] ref object ReferenceType);
        bool Undo([In, Optional] ref object Times);
        bool Redo([In, Optional] ref object Times);
        void ExportAsFixedFormat(string OutputFileName, WdExportFormat ExportFormat, [In, Optional] bool OpenAfterExport, [In, Optional] WdExportOptimizeFor OptimizeFor, [In, Optional] WdExportRange Range, [In, Optional] int From, [In, Optional] int To, [In, Optional] WdExportItem Item, [In, Optional] bool IncludeDocProps, [In, Optional] bool KeepIRM, [In, Optional] WdExportCreateBookmarks CreateBookmarks, [In, Optional] bool DocStructureTags, [In, Optional] bool BitmapMissingFonts, [In, Optional] bool UseISO19005_1, [In, Optional] ref object FixedFormatExtClassPtr);
        void Close([In, Optional] ref object SaveChanges, [In, Optional] ref object OriginalFormat, [In, Optional] ref object RouteDocument);
        void Save();
    }

    public class DocumentClass : Document
    {
        internal readonly ApplicationClass App;
        internal readonly Story Main;
        internal readonly SectionData LastSection = new SectionData();
        internal readonly WindowClass Window;
        internal readonly List<TableClass> TableList = new List<TableClass>();
        internal readonly List<CommentClass> CommentList = new List<CommentClass>();
        internal readonly List<HyperlinkClass> HyperlinkList = new List<HyperlinkClass>();
        internal readonly List<FootnoteClass> FootnoteList = new List<FootnoteClass>();
        internal readonly List<TocClass> TocList = new List<TocClass>(), TofList = new List<TocClass>();
        readonly Dictionary<string, StyleClass> styles = new Dictionary<string, StyleClass>();
        readonly Stack<Entry> undo = new Stack<Entry>(), redo = new Stack<Entry>();
        readonly OpEnd opEnd;
        internal int OpDepth;
        int recordTaken, pagesVersion = -1, pagesSetup = -1;
        int[] pages;

        internal DocumentClass(ApplicationClass app, string fullName, string text)
        {
            App = app;
            FullName = fullName;
            opEnd = new OpEnd(this);
            Main = new Story(this, null, text);
            Window = new WindowClass(this);
        }

        public Application Application => App;
        public string FullName { get; }
        public string Name => System.IO.Path.GetFileName(FullName);
        public string Path => System.IO.Path.GetDirectoryName(FullName) ?? "";
        public bool TrackRevisions { get; set; }
        public Revisions Revisions => new RevisionsClass(this);
        public void Activate() => App.Active = this;
        public Range Content => new RangeClass(Main, 0, Main.Length);

        public Range Range(object Start = null, object End = null) => new RangeClass(Main, StandIn.Arg(Start, 0), StandIn.Arg(End, Main.Length));

        Range Document.Range(ref object Start, ref object End) => Range(Start, End);

        public Paragraphs Paragraphs => new ParagraphsClass(Main, null);
        public Sections Sections => new SectionsClass(this, null);
        public PageSetup PageSetup => new PageSetupClass(() => SectionList().Select(x => x.Data).ToList());
        public Tables Tables => new TablesClass(this, null);
        public InlineShapes InlineShapes => new InlineShapesClass(new List<InlineShape>());
        public Comments Comments => new CommentsClass(this, null, null);
        public Hyperlinks Hyperlinks => new HyperlinksClass(this);
        public Footnotes Footnotes => new FootnotesClass(this);
        public TablesOfContents TablesOfContents => new TablesOfContentsClass(this);
        public TablesOfFigures TablesOfFigures => new TablesOfFiguresClass(this);

        internal StyleClass StyleOf(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (!styles.TryGetValue(name, out StyleClass st)) styles[name] = st = new StyleClass(name);
            return st;
        }

        // Sections run to each section break (a "\f" carrying the section's settings); the last runs to the end.
        internal List<(int Start, int End, SectionData Data)> SectionList()
        {
            var list = new List<(int, int, SectionData)>();
            int start = 0;
            foreach (int m in Main.Marks)
            {
                if (Main.C[m].Get("Sect", null) is SectionData d)
                {
                    list.Add((start, m + 1, d));
                    start = m + 1;
                }
            }
            list.Add((start, Main.Length, LastSection));
            return list;
        }

        // Pages as a plain layout makes them: each paragraph takes lines of about half its font size per character across
        // the text width and its line spacing down the text height; page breaks and section breaks start a new page.
        internal int[] PageStarts()
        {
            if (pagesVersion == Main.Version && pagesSetup == SectionData.Changes) return pages;
            var starts = new List<int> { 0 };
            foreach (var sec in SectionList())
            {
                if (sec.Start > 0) starts.Add(sec.Start);
                var ps = new PageSetupClass(() => new List<SectionData> { sec.Data });
                float width = ps.PageWidth - ps.LeftMargin - ps.RightMargin, height = ps.PageHeight - ps.TopMargin - ps.BottomMargin, y = 0;
                for (int p = sec.Start; p < sec.End;)
                {
                    int m = Main.MarkAt(p);
                    var pf = new ParagraphFormatClass(new RangeClass(Main, p, p));
                    float size = (float)Main.C[p].Get("Size", 11f), single = size * 1.15f;
                    WdLineSpacing rule = pf.LineSpacingRule;
                    float line = rule == WdLineSpacing.wdLineSpaceMultiple || rule <= WdLineSpacing.wdLineSpaceDouble ? single * pf.LineSpacing / 12f : (int)rule == 3 ? Math.Max(pf.LineSpacing, single) : pf.LineSpacing;
                    int perLine = Math.Max(1, (int)((width - pf.LeftIndent - pf.RightIndent) / (size * 0.5f)));
                    for (int a = p; a <= m; a++)
                    {
                        int b = a;
                        while (b < m && Main.T[b] != Story.Break) b++;
                        float h = Math.Max(1, (b - a + perLine - 1) / perLine) * line + (a == p ? pf.SpaceBefore : 0) + (b == m ? pf.SpaceAfter : 0);
                        if (y > 0 && y + h > height)
                        {
                            starts.Add(a);
                            y = 0;
                        }
                        for (y += h; y > height; y -= height) starts.Add(Math.Min(m, a + (int)((h - (y - height)) / line) * perLine));
                        if (b < m)
                        {
                            starts.Add(b + 1);
                            y = 0;
                        }
                        a = b;
                    }
                    p = m + 1;
                }
            }
            pages = starts.Distinct().OrderBy(x => x).ToArray();
            pagesVersion = Main.Version;
            pagesSetup = SectionData.Changes;
            return pages;
        }

        internal int PageOf(int pos)
        {
            int i = Array.BinarySearch(PageStarts(), pos);
            return i >= 0 ? i + 1 : ~i;
        }

        // The page number shown at pos: sections that restart numbering start at their starting number.
        internal int AdjustedPage(int pos)
        {
            int number = 0, page = 1;
            foreach (var sec in SectionList())
            {
                int first = PageOf(sec.Start);
                number = sec.Data.Restart ? sec.Data.StartingNumber : number + (first - page) + (sec.Start == 0 ? 1 : 0);
                page = first;
                if (pos < sec.End) break;
            }
            return number + PageOf(pos) - page;
        }

        public int ComputeStatistics(WdStatistic Statistic, object IncludeFootnotesAndEndnotes = null)
        {
            var stories = new List<Story> { Main };
            if (StandIn.Arg(IncludeFootnotesAndEndnotes, false)) stories.AddRange(FootnoteList.Select(f => f.Text));
            string text = string.Join("\r", stories.Select(s => s.T.ToString()));
            string plain = Regex.Replace(text, "[\r\a\uE007\f\u0002]", "");
            switch (Statistic)
            {
                case WdStatistic.wdStatisticWords: return Regex.Matches(text, @"[^\s\a\uE007\u0002]+").Count;
                case WdStatistic.wdStatisticCharacters: return plain.Count(c => !char.IsWhiteSpace(c));
                case WdStatistic.wdStatisticCharactersWithSpaces: return plain.Length;
                case WdStatistic.wdStatisticParagraphs: return Regex.Split(text, "[\r\a\uE007]").Count(p => p.Trim().Length > 0);
                case WdStatistic.wdStatisticPages: return PageStarts().Length;
            }
            throw new ArgumentException("Statistic " + Statistic + " is not kept by this stand-in for Word.");
        }

        int Document.ComputeStatistics(WdStatistic Statistic, ref object IncludeFootnotesAndEndnotes) => ComputeStatistics(Statistic, IncludeFootnotesAndEndnotes);

        public Range GoTo(object What = null, object Which = null, object Count = null, object Name = null)
        {
            if (StandIn.Arg(What, WdGoToItem.wdGoToPage) != WdGoToItem.wdGoToPage || StandIn.Arg(Which, WdGoToDirection.wdGoToAbsolute) != WdGoToDirection.wdGoToAbsolute)
            {
                throw new ArgumentException("GoTo " + What + "/" + Which + " is not kept by this stand-in for Word.");
            }
            int[] starts = PageStarts();
            int at = starts[Math.Max(1, Math.Min(StandIn.Arg(Count, 1), starts.Length)) - 1];
            return new RangeClass(Main, at, at);
        }

        Range Document.GoTo(ref object What, ref object Which, ref object Count, ref object Name) => GoTo(What, Which, Count, Name);

        // The items Insert > Cross-reference offers, as Word gives them: a 1-based array of texts.
        public object GetCrossReferenceItems(object ReferenceType)
        {
            IEnumerable<string> items;
            if (ReferenceType is string label) items = ParagraphTexts().Where(t => t.StartsWith(label + " ", StringComparison.OrdinalIgnoreCase));
            else if (StandIn.Arg(ReferenceType, WdReferenceType.wdRefTypeHeading) == WdReferenceType.wdRefTypeHeading)
            {
                items = ((IEnumerable)Paragraphs).Cast<ParagraphClass>().Where(p => p.OutlineLevel != WdOutlineLevel.wdOutlineLevelBodyText).Select(p => p.Range.Text.TrimEnd('\r', '\f'));
            }
            else if (StandIn.Arg(ReferenceType, 0) == 3) items = FootnoteList.Select(f => f.Range.Text);
            else items = new string[0];
            string[] list = items.ToArray();
            var array = Array.CreateInstance(typeof(string), new[] { list.Length }, new[] { 1 });
            for (int i = 0; i < list.Length; i++) array.SetValue(list[i], i + 1);
            return array;
        }

        object Document.GetCrossReferenceItems(ref object ReferenceType) => GetCrossReferenceItems(ReferenceType);

        internal IEnumerable<string> ParagraphTexts()
        {
            return Main.Marks.Select(m => Main.Text(Main.ParaStart(m), m).Trim());
        }

        // Undo keeps the last 20 edits of the main text as the steps that take them back (and the tables, comments, footnotes,
        // tables of contents and fields as they were before); the edits inside a custom undo record make one entry.
        sealed class Entry
        {
            internal readonly List<Action> Steps = new List<Action>();
            internal IList[] Lists;
            internal object[][] Items;
            internal Dictionary<Anchored, (int, int)> At;
        }

        sealed class OpEnd : IDisposable
        {
            readonly DocumentClass d;

            internal OpEnd(DocumentClass d)
            {
                this.d = d;
            }

            public void Dispose()
            {
                if (--d.OpDepth == 0 && !d.replaying) d.current = null;
            }
        }

        Entry current;
        bool replaying;

        internal List<Action> Log(Story st) => st == Main ? current?.Steps : null;

        internal IDisposable Op(Story st)
        {
            if (OpDepth++ == 0 && st == Main && !replaying)
            {
                bool inRecord = App.RecordDepth > 0 && recordTaken == App.RecordSerial && undo.Count > 0;
                recordTaken = App.RecordDepth > 0 ? App.RecordSerial : 0;
                if (inRecord) current = undo.Peek();
                else
                {
                    undo.Push(current = State());
                    if (undo.Count > 20)
                    {
                        var keep = undo.Take(20).Reverse().ToList();
                        undo.Clear();
                        keep.ForEach(undo.Push);
                    }
                    redo.Clear();
                }
            }
            return opEnd;
        }

        Entry State()
        {
            IList[] lists = { TableList, CommentList, HyperlinkList, FootnoteList, TocList, TofList, Main.Fields };
            return new Entry
            {
                Lists = lists,
                Items = lists.Select(l => l.Cast<object>().ToArray()).ToArray(),
                At = lists.SelectMany(l => l.Cast<Anchored>()).Distinct().ToDictionary(a => a, a => (a.A.s, a.A.e)),
            };
        }

        bool Step(Stack<Entry> from, Stack<Entry> to, object times)
        {
            if (from.Count == 0) return false;
            for (int n = StandIn.Arg(times, 1); n > 0 && from.Count > 0; n--)
            {
                Entry e = from.Pop(), back = State();
                current = back;
                replaying = true;
                try
                {
                    for (int i = e.Steps.Count - 1; i >= 0; i--) e.Steps[i]();
                    for (int i = 0; i < e.Lists.Length; i++)
                    {
                        e.Lists[i].Clear();
                        foreach (object o in e.Items[i]) e.Lists[i].Add(o);
                    }
                    foreach (var kv in e.At)
                    {
                        kv.Key.A.s = Math.Min(kv.Value.Item1, Main.Length);
                        kv.Key.A.e = Math.Min(kv.Value.Item2, Main.Length);
                    }
                }
                finally
                {
                    replaying = false;
                    current = null;
                }
                to.Push(back);
            }
            return true;
        }

        public bool Undo(object Times = null) => Step(undo, redo, Times);

        bool Document.Undo(ref object Times) => Undo(Times);

        public bool Redo(object Times = null) => Step(redo, undo, Times);

        bool Document.Redo(ref object Times) => Redo(Times);

        // Writes a PDF of the document's text (Helvetica, the stand-in's pages, headers and footers left out).
        public void ExportAsFixedFormat(string OutputFileName, WdExportFormat ExportFormat, bool OpenAfterExport = false, WdExportOptimizeFor OptimizeFor = WdExportOptimizeFor.wdExportOptimizeForPrint, WdExportRange Range = WdExportRange.wdExportAllDocument, int From = 1, int To = 1, WdExportItem Item = WdExportItem.wdExportDocumentContent, bool IncludeDocProps = false, bool KeepIRM = true, WdExportCreateBookmarks CreateBookmarks = 0, bool DocStructureTags = true, bool BitmapMissingFonts = true, bool UseISO19005_1 = false, object FixedFormatExtClassPtr = null)
        {
            if (ExportFormat != WdExportFormat.wdExportFormatPDF) throw new ArgumentException("Only PDF is written by this stand-in for Word.");
            int[] starts = PageStarts();
            var objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", null, "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>" };
            var kids = new List<string>();
            for (int i = 0; i < starts.Length; i++)
            {
                string text = Main.Text(starts[i], i + 1 < starts.Length ? starts[i + 1] : Main.Length).Replace("\a", "");
                var lines = text.Split('\r', '\f', '\v').SelectMany(l => Regex.Matches(l, ".{1,95}(?:\\s|$)|.{95}").Cast<Match>().Select(x => x.Value).DefaultIfEmpty(""));
                var content = new StringBuilder("BT /F1 10 Tf 12 TL 56 780 Td\n");
                foreach (string l in lines) content.Append('(').Append(Regex.Replace(l, @"[\\()]", "\\$0")).Append(") '\n");
                content.Append("ET");
                objects.Add("<< /Length " + Encoding.GetEncoding(1252).GetByteCount(content.ToString()) + " >>\nstream\n" + content + "\nendstream");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Resources << /Font << /F1 3 0 R >> >> /Contents " + objects.Count + " 0 R >>");
                kids.Add(objects.Count + " 0 R");
            }
            objects[1] = "<< /Type /Pages /Kids [" + string.Join(" ", kids) + "] /Count " + kids.Count + " >>";
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            Encoding ansi = Encoding.GetEncoding(1252);
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(ansi.GetByteCount(pdf.ToString()));
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = ansi.GetByteCount(pdf.ToString());
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int o in offsets) pdf.Append(o.ToString("D10", CultureInfo.InvariantCulture)).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            File.WriteAllBytes(OutputFileName, ansi.GetBytes(pdf.ToString()));
        }

        void Document.ExportAsFixedFormat(string OutputFileName, WdExportFormat ExportFormat, bool OpenAfterExport, WdExportOptimizeFor OptimizeFor, WdExportRange Range, int From, int To, WdExportItem Item, bool IncludeDocProps, bool KeepIRM, WdExportCreateBookmarks CreateBookmarks, bool DocStructureTags, bool BitmapMissingFonts, bool UseISO19005_1, ref object FixedFormatExtClassPtr)
        {
            ExportAsFixedFormat(OutputFileName, ExportFormat, OpenAfterExport, OptimizeFor, Range, From, To, Item, IncludeDocProps, KeepIRM, CreateBookmarks, DocStructureTags, BitmapMissingFonts, UseISO19005_1, FixedFormatExtClassPtr);
        }

        // Closing raises DocumentBeforeClose (a handler may cancel); nothing is saved (the stand-in has no file format).
        public void Close(object SaveChanges = null, object OriginalFormat = null, object RouteDocument = null)
        {
            App.Close(this);
        }

        void Document.Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument) => Close(SaveChanges, OriginalFormat, RouteDocument);

        // Saved as Documents.Open reads it: the text, one paragraph a line.
        public void Save() => File.WriteAllText(FullName, Main.T.ToString().Replace("\r", Environment.NewLine));
    }

    [ComImport, Guid("0002095A-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Sections : IEnumerable
    {
        int Count { get; }
        Section this[int Index] { get; }
        new IEnumerator GetEnumerator();
    }

    public class SectionsClass : Sections
    {
        readonly DocumentClass d;
        readonly RangeClass r;

        internal SectionsClass(DocumentClass d, RangeClass r)
        {
            this.d = d;
            this.r = r;
        }

        List<Section> List()
        {
            int s = r == null ? 0 : r.st.MainPos(r.s), e = r == null ? int.MaxValue : r.st == d.Main ? r.e : s;
            return d.SectionList().Where(x => x.End > s && (x.Start < e || x.Start == s)).Select(x => (Section)new SectionClass(d, x.Data)).ToList();
        }

        public int Count => List().Count;
        public Section this[int Index] => StandIn.Item(List(), Index);
        public IEnumerator GetEnumerator() => List().GetEnumerator();
    }

    [ComImport, Guid("00020959-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Section
    {
        int Index { get; }
        Range Range { get; }
        PageSetup PageSetup { get; }
        HeadersFooters Headers { get; }
        HeadersFooters Footers { get; }
    }

    public class SectionClass : Section
    {
        internal readonly DocumentClass D;
        internal readonly SectionData Data;

        internal SectionClass(DocumentClass d, SectionData data)
        {
            D = d;
            Data = data;
        }

        public int Index => D.SectionList().FindIndex(x => x.Data == Data) + 1;

        public Range Range
        {
            get
            {
                var sec = D.SectionList().First(x => x.Data == Data);
                return new RangeClass(D.Main, sec.Start, sec.End);
            }
        }

        public PageSetup PageSetup => new PageSetupClass(() => new List<SectionData> { Data });
        public HeadersFooters Headers => new HeadersFootersClass(this, true);
        public HeadersFooters Footers => new HeadersFootersClass(this, false);
    }

    [ComImport, Guid("00020971-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface PageSetup
    {
        float TopMargin { get; set; }
        float BottomMargin { get; set; }
        float LeftMargin { get; set; }
        float RightMargin { get; set; }
        float PageWidth { get; set; }
        float PageHeight { get; set; }
        float HeaderDistance { get; set; }
        float FooterDistance { get; set; }
        WdOrientation Orientation { get; set; }
        int DifferentFirstPageHeaderFooter { get; set; }
        WdVerticalAlignment VerticalAlignment { get; set; }
    }

    // Page setup of some sections (one, or all of a document's): values read are the sections' common value, else wdUndefined.
    // New documents are Letter size with 1-inch margins.
    public class PageSetupClass : PageSetup
    {
        readonly Func<List<SectionData>> sections;

        internal PageSetupClass(Func<List<SectionData>> sections)
        {
            this.sections = sections;
        }

        T Get<T>(string key, T def)
        {
            var values = sections().Select(d => d.Get(key, def)).Distinct().ToList();
            return values.Count == 1 ? values[0] : StandIn.Arg<T>(StandIn.Undefined, def);
        }

        void Set(string key, object value)
        {
            sections().ForEach(d => d.Setup[key] = value);
            SectionData.Changes++;
        }

        public float TopMargin { get => Get("TopMargin", 72f); set => Set("TopMargin", value); }
        public float BottomMargin { get => Get("BottomMargin", 72f); set => Set("BottomMargin", value); }
        public float LeftMargin { get => Get("LeftMargin", 72f); set => Set("LeftMargin", value); }
        public float RightMargin { get => Get("RightMargin", 72f); set => Set("RightMargin", value); }
        public float PageWidth { get => Get("PageWidth", 612f); set => Set("PageWidth", value); }
        public float PageHeight { get => Get("PageHeight", 792f); set => Set("PageHeight", value); }
        public float HeaderDistance { get => Get("HeaderDistance", 36f); set => Set("HeaderDistance", value); }
        public float FooterDistance { get => Get("FooterDistance", 36f); set => Set("FooterDistance", value); }
        public int DifferentFirstPageHeaderFooter { get => Get("DifferentFirstPage", 0); set => Set("DifferentFirstPage", value); }
        public WdVerticalAlignment VerticalAlignment { get => Get("VerticalAlignment", WdVerticalAlignment.wdAlignVerticalTop); set => Set("VerticalAlignment", value); }

        // Turning the page swaps its width and height, as in Word.
        public WdOrientation Orientation
        {
            get => Get("Orientation", WdOrientation.wdOrientPortrait);
            set
            {
                foreach (SectionData d in sections())
                {
                    if (d.Get("Orientation", WdOrientation.wdOrientPortrait) == value) continue;
                    float w = d.Get("PageWidth", 612f);
                    d.Setup["PageWidth"] = d.Get("PageHeight", 792f);
                    d.Setup["PageHeight"] = w;
                    d.Setup["Orientation"] = value;
                    SectionData.Changes++;
                }
            }
        }
    }

    [ComImport, Guid("00020984-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface HeadersFooters
    {
        HeaderFooter this[WdHeaderFooterIndex Index] { get; }
    }

    public class HeadersFootersClass : HeadersFooters
    {
        readonly SectionClass sec;
        readonly bool header;

        internal HeadersFootersClass(SectionClass sec, bool header)
        {
            this.sec = sec;
            this.header = header;
        }

        public HeaderFooter this[WdHeaderFooterIndex Index] => new HeaderFooterClass(sec, header, Index);
    }

    [ComImport, Guid("00020985-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface HeaderFooter
    {
        Range Range { get; }
        PageNumbers PageNumbers { get; }
        bool LinkToPrevious { get; set; }
    }

    // A section's header or footer: a small text of its own, or, while linked to the previous section, that section's.
    public class HeaderFooterClass : HeaderFooter
    {
        readonly SectionClass sec;
        readonly bool header;
        readonly WdHeaderFooterIndex index;

        internal HeaderFooterClass(SectionClass sec, bool header, WdHeaderFooterIndex index)
        {
            this.sec = sec;
            this.header = header;
            this.index = index;
        }

        HeaderFooterData Own
        {
            get
            {
                int key = (header ? 0 : 10) + (int)index;
                if (!sec.Data.HF.TryGetValue(key, out HeaderFooterData hf))
                {
                    sec.Data.HF[key] = hf = new HeaderFooterData { Link = sec.Index > 1, Story = new Story(sec.D, sec.Data, null) };
                }
                return hf;
            }
        }

        HeaderFooterClass Previous => new HeaderFooterClass((SectionClass)sec.D.Sections[sec.Index - 1], header, index);

        internal Story Story => Own.Link && sec.Index > 1 ? Previous.Story : Own.Story;

        public Range Range => new RangeClass(Story, 0, Story.Length);

        public PageNumbers PageNumbers => new PageNumbersClass(sec.Data, this);

        public bool LinkToPrevious
        {
            get => Own.Link && sec.Index > 1;
            set
            {
                if (sec.Index == 1 || value == LinkToPrevious) return;
                if (!value) Own.Story = Previous.Story.Clone(sec.Data);
                Own.Link = value;
            }
        }
    }

    [ComImport, Guid("00020986-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface PageNumbers
    {
        int Count { get; }
        WdPageNumberStyle NumberStyle { get; set; }
        bool RestartNumberingAtSection { get; set; }
        int StartingNumber { get; set; }
    }

    // The section's page numbering; Count is the PAGE fields in this header or footer.
    public class PageNumbersClass : PageNumbers
    {
        readonly SectionData d;
        readonly HeaderFooterClass hf;

        internal PageNumbersClass(SectionData d, HeaderFooterClass hf)
        {
            this.d = d;
            this.hf = hf;
        }

        public int Count => hf.Story.Fields.Count(f => f.Type == WdFieldType.wdFieldPage && f.A.e > f.A.s);
        public WdPageNumberStyle NumberStyle { get => d.NumberStyle; set => d.NumberStyle = value; }
        public bool RestartNumberingAtSection { get => d.Restart; set => d.Restart = value; }
        public int StartingNumber { get => d.StartingNumber; set => d.StartingNumber = value; }
    }

    [ComImport, Guid("00020930-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Fields
    {
        Field Add(Range Range, [In, Optional] ref object Type, [In, Optional] ref object Text, [In, Optional] ref object PreserveFormatting);
    }

    [ComImport, Guid("0002092F-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Field
    {
    }

    // Fields.Add puts the field's result in place of the range; a PAGE field shows the page number where it stands
    // (in a header or footer: its section's first page), in the section's number style.
    public class FieldsClass : Fields
    {
        readonly RangeClass r;

        internal FieldsClass(RangeClass r)
        {
            this.r = r;
        }

        public Field Add(Range Range, object Type = null, object Text = null, object PreserveFormatting = null)
        {
            var at = (RangeClass)Range;
            var type = StandIn.Arg(Type, (WdFieldType)(-1));
            if (type == (WdFieldType)(-1) && StandIn.Arg(Text, "").Trim().Split(' ')[0].ToUpperInvariant() == "PAGE") type = WdFieldType.wdFieldPage;
            if (type != WdFieldType.wdFieldPage) throw new ArgumentException("Field type " + type + " is not kept by this stand-in for Word.");
            DocumentClass d = at.st.Doc;
            int pos = at.st.MainPos(at.s);
            var sec = d.SectionList().First(x => pos < x.End || x.End == d.Main.Length);
            var field = new FieldClass { Type = type };
            field.A = new RangeClass(at.st, at.s, at.e);
            field.A.Text = StandIn.PageNumber(d.AdjustedPage(pos), sec.Data.NumberStyle);
            at.st.Fields.Add(field);
            return field;
        }

        Field Fields.Add(Range Range, ref object Type, ref object Text, ref object PreserveFormatting) => Add(Range, Type, Text, PreserveFormatting);
    }

    public class FieldClass : Anchored, Field
    {
        internal WdFieldType Type;
    }

    [ComImport, Guid("00020942-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Footnotes
    {
        int Count { get; }
        Footnote this[int Index] { get; }
        Footnote Add(Range Range, [In, Optional] ref object Reference, [In, Optional] ref object Text);
    }

    // Footnotes in the order of their reference marks (chr(2) in the text, as Word shows them), each with a text of its own.
    public class FootnotesClass : Footnotes
    {
        readonly DocumentClass d;

        internal FootnotesClass(DocumentClass d)
        {
            this.d = d;
        }

        List<FootnoteClass> List() => d.FootnoteList.Where(f => f.A.e > f.A.s).OrderBy(f => f.A.s).ToList();

        public int Count => List().Count;
        public Footnote this[int Index] => StandIn.Item(List(), Index);

        public Footnote Add(Range Range, object Reference = null, object Text = null)
        {
            var at = (RangeClass)Range;
            var note = new FootnoteClass();
            note.Text = new Story(d, note, StandIn.Arg(Text, ""));
            note.A = new RangeClass(d.Main, at.e, at.e);
            note.A.Text = StandIn.Arg(Reference, Story.NoteMark.ToString());
            d.FootnoteList.Add(note);
            return note;
        }

        Footnote Footnotes.Add(Range Range, ref object Reference, ref object Text) => Add(Range, Reference, Text);
    }

    [ComImport, Guid("00020941-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Footnote
    {
        Range Range { get; }
    }

    public class FootnoteClass : Anchored, Footnote
    {
        internal Story Text;

        public Range Range => new RangeClass(Text, 0, Text.Length - 1);
    }

    [ComImport, Guid("00020940-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Comments
    {
        int Count { get; }
        Comment this[int Index] { get; }
        Comment Add(Range Range, [In, Optional] ref object Text);
    }

    // A document's comments (replies included, each after its comment) in the order of their scopes; a range's are those
    // whose scope it touches; a comment's Replies are its replies, and Add there adds a reply.
    public class CommentsClass : Comments
    {
        readonly DocumentClass d;
        readonly RangeClass r;
        readonly CommentClass parent;

        internal CommentsClass(DocumentClass d, RangeClass r, CommentClass parent)
        {
            this.d = d;
            this.r = r;
            this.parent = parent;
        }

        List<CommentClass> List()
        {
            if (parent != null) return d.CommentList.Where(c => c.Parent == parent).ToList();
            var top = d.CommentList.Where(c => c.Parent == null).OrderBy(c => c.A.s).ThenBy(c => d.CommentList.IndexOf(c));
            var all = top.SelectMany(c => new[] { c }.Concat(d.CommentList.Where(x => x.Parent == c))).ToList();
            return r == null ? all : all.Where(c => r.st == d.Main && c.A.s < Math.Max(r.e, r.s + 1) && c.A.e >= r.s).ToList();
        }

        public int Count => List().Count;
        public Comment this[int Index] => StandIn.Item(List(), Index);

        public Comment Add(Range Range, object Text = null)
        {
            var at = parent != null ? parent.A : (RangeClass)Range;
            var c = new CommentClass(d, parent) { A = new RangeClass(d.Main, at.s, at.e) };
            c.Text = new Story(d, c, StandIn.Arg(Text, ""));
            using (d.Op(d.Main))
            {
                d.CommentList.Add(c);
            }
            return c;
        }

        Comment Comments.Add(Range Range, ref object Text) => Add(Range, Text);
    }

    [ComImport, Guid("0002093D-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Comment
    {
        Range Scope { get; }
        Range Range { get; }
        string Author { get; }
        bool Done { get; set; }
        Comments Replies { get; }
        Comment Ancestor { get; }
        void Delete();
    }

    public class CommentClass : Anchored, Comment
    {
        readonly DocumentClass d;
        internal readonly CommentClass Parent;
        internal Story Text;

        internal CommentClass(DocumentClass d, CommentClass parent)
        {
            this.d = d;
            Parent = parent;
            Author = d.App.UserName;
        }

        public Range Scope => new RangeClass(d.Main, A.s, A.e);
        public Range Range => new RangeClass(Text, 0, Text.Length - 1);
        public string Author { get; }
        public bool Done { get; set; }
        public Comments Replies => new CommentsClass(d, null, this);
        public Comment Ancestor => Parent;

        public void Delete()
        {
            using (d.Op(d.Main))
            {
                d.CommentList.RemoveAll(c => c == this || c.Parent == this);
            }
        }
    }

    [ComImport, Guid("00020914-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface TablesOfContents
    {
        int Count { get; }
        TableOfContents this[int Index] { get; }
        TableOfContents Add(Range Range, [In, Optional] ref object UseHeadingStyles, [In, Optional] ref object UpperHeadingLevel, [In, Optional] ref object LowerHeadingLevel, [In, Optional] ref object UseFields, [In, Optional] ref object TableID, [In, Optional] ref object RightAlignPageNumbers, [In, Optional] ref object IncludePageNumbers, [In, Optional] ref object AddedStyles, [In, Optional] ref object UseHyperlinks, [In, Optional] ref object HidePageNumbersInWeb, [In, Optional] ref object UseOutlineLevels);
    }

    [ComImport, Guid("00020913-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface TableOfContents
    {
        Range Range { get; }
        void Update();
    }

    [ComImport, Guid("00020922-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface TablesOfFigures
    {
        int Count { get; }
        [IndexerName("_Default")]
        TableOfFigures this[int Index] { get; }
        TableOfFigures Item(int Index);
        TableOfFigures Add(Range Range, [In, Optional] ref object Caption, [In, Optional] ref object IncludeLabel, [In, Optional] ref object UseHeadingStyles, [In, Optional] ref object UpperHeadingLevel, [In, Optional] ref object LowerHeadingLevel, [In, Optional] ref object UseFields, [In, Optional] ref object TableID, [In, Optional] ref object RightAlignPageNumbers, [In, Optional] ref object IncludePageNumbers, [In, Optional] ref object AddedStyles, [In, Optional] ref object UseHyperlinks, [In, Optional] ref object HidePageNumbersInWeb);
    }

    [ComImport, Guid("00020921-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface TableOfFigures
    {
        string Caption { get; }
        Range Range { get; }
        void Update();
    }

    // A table of contents (headings of the chosen levels) or of figures (paragraphs starting with the caption label), one
    // line per entry with a tab and its page number; Update writes the lines again from the document as it now is.
    public class TocClass : Anchored, TableOfContents, TableOfFigures
    {
        readonly DocumentClass d;
        internal int Upper = 1, Lower = 9;
        internal bool Pages = true, IncludeLabel = true;
        internal string Label;

        internal TocClass(DocumentClass d)
        {
            this.d = d;
        }

        public string Caption => Label;
        public Range Range => new RangeClass(d.Main, A.s, A.e);

        public void Update()
        {
            var inside = d.TocList.Concat(d.TofList).Select(t => t.A).ToList();
            var lines = new List<string>();
            foreach (ParagraphClass p in (IEnumerable)d.Paragraphs)
            {
                int at = p.A.s;
                if (inside.Any(a => at >= a.s && at < a.e)) continue;
                string text = p.Range.Text.TrimEnd('\r', '\f', '\a');
                if (Label == null ? (int)p.OutlineLevel < Upper || (int)p.OutlineLevel > Lower : !text.StartsWith(Label + " ", StringComparison.OrdinalIgnoreCase)) continue;
                if (Label != null && !IncludeLabel) text = text.Substring(Label.Length + 1);
                lines.Add(text + (Pages ? "\t" + d.AdjustedPage(at) : ""));
            }
            string body = lines.Count > 0 ? string.Join("\r", lines) : Label == null ? "No table of contents entries found." : "No table of figures entries found.";
            using (d.Op(d.Main))
            {
                int s = A.s;
                d.Main.Replace(s, Math.Max(s, A.e - 1), body, null);
                A.s = s;
                A.e = s + body.Length + 1;
            }
        }

        // Puts the table where the range is, as a paragraph (or paragraphs) of its own.
        internal TocClass Insert(List<TocClass> list, RangeClass at)
        {
            using (d.Op(d.Main))
            {
                at.Text = "";
                int p = at.s;
                if (p > d.Main.ParaStart(p))
                {
                    d.Main.Replace(p, p, "\r", null);
                    p++;
                }
                d.Main.Replace(p, p, "\r", null);
                A = new RangeClass(d.Main, p, p + 1);
                list.Add(this);
                Update();
            }
            return this;
        }
    }

    public class TablesOfContentsClass : TablesOfContents
    {
        readonly DocumentClass d;

        internal TablesOfContentsClass(DocumentClass d)
        {
            this.d = d;
        }

        List<TocClass> List() => d.TocList.Where(t => t.A.e > t.A.s).OrderBy(t => t.A.s).ToList();

        public int Count => List().Count;
        public TableOfContents this[int Index] => StandIn.Item(List(), Index);

        public TableOfContents Add(Range Range, object UseHeadingStyles = null, object UpperHeadingLevel = null, object LowerHeadingLevel = null, object UseFields = null, object TableID = null, object RightAlignPageNumbers = null, object IncludePageNumbers = null, object AddedStyles = null, object UseHyperlinks = null, object HidePageNumbersInWeb = null, object UseOutlineLevels = null)
        {
            var toc = new TocClass(d) { Upper = StandIn.Arg(UpperHeadingLevel, 1), Lower = StandIn.Arg(LowerHeadingLevel, 9), Pages = StandIn.Arg(IncludePageNumbers, true) };
            return toc.Insert(d.TocList, (RangeClass)Range);
        }

        TableOfContents TablesOfContents.Add(Range Range, ref object UseHeadingStyles, ref object UpperHeadingLevel, ref object LowerHeadingLevel, ref object UseFields, ref object TableID, ref object RightAlignPageNumbers, ref object IncludePageNumbers, ref object AddedStyles, ref object UseHyperlinks, ref object HidePageNumbersInWeb, ref object UseOutlineLevels)
        {
            return Add(Range, UseHeadingStyles, UpperHeadingLevel, LowerHeadingLevel, UseFields, TableID, RightAlignPageNumbers, IncludePageNumbers, AddedStyles, UseHyperlinks, HidePageNumbersInWeb, UseOutlineLevels);
        }
    }

    public class TablesOfFiguresClass : TablesOfFigures
    {
        readonly DocumentClass d;

        internal TablesOfFiguresClass(DocumentClass d)
        {
            this.d = d;
        }

        List<TocClass> List() => d.TofList.Where(t => t.A.e > t.A.s).OrderBy(t => t.A.s).ToList();

        public int Count => List().Count;
        [IndexerName("_Default")]
        public TableOfFigures this[int Index] => StandIn.Item(List(), Index);
        public TableOfFigures Item(int Index) => this[Index];

        public TableOfFigures Add(Range Range, object Caption = null, object IncludeLabel = null, object UseHeadingStyles = null, object UpperHeadingLevel = null, object LowerHeadingLevel = null, object UseFields = null, object TableID = null, object RightAlignPageNumbers = null, object IncludePageNumbers = null, object AddedStyles = null, object UseHyperlinks = null, object HidePageNumbersInWeb = null)
        {
            var tof = new TocClass(d) { Label = StandIn.Arg(Caption, "Figure"), IncludeLabel = StandIn.Arg(IncludeLabel, true), Pages = StandIn.Arg(IncludePageNumbers, true) };
            return tof.Insert(d.TofList, (RangeClass)Range);
        }

        TableOfFigures TablesOfFigures.Add(Range Range, ref object Caption, ref object IncludeLabel, ref object UseHeadingStyles, ref object UpperHeadingLevel, ref object LowerHeadingLevel, ref object UseFields, ref object TableID, ref object RightAlignPageNumbers, ref object IncludePageNumbers, ref object AddedStyles, ref object UseHyperlinks, ref object HidePageNumbersInWeb)
        {
            return Add(Range, Caption, IncludeLabel, UseHeadingStyles, UpperHeadingLevel, LowerHeadingLevel, UseFields, TableID, RightAlignPageNumbers, IncludePageNumbers, AddedStyles, UseHyperlinks, HidePageNumbersInWeb);
        }
    }
}
