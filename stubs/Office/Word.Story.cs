// Stand-in for Word's interop (not the real interop; a plain in-memory Word for running the add-in here): the text model behind ranges.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace Microsoft.Office.Interop.Word
{
    // Helpers shared by the stand-in: optional COM arguments, Word's errors, page number texts.
    internal static class StandIn
    {
        internal const int Undefined = 9999999;

        internal static bool Given(object o)
        {
            return o != null && !(o is Missing);
        }

        internal static T Arg<T>(object o, T def)
        {
            if (!Given(o)) return def;
            if (o is T t) return t;
            Type type = typeof(T);
            if (type.IsEnum) return (T)Enum.ToObject(type, Convert.ToInt32(o, CultureInfo.InvariantCulture));
            if (type == typeof(bool) && !(o is string)) return (T)(object)(Convert.ToInt32(o, CultureInfo.InvariantCulture) != 0);
            return (T)Convert.ChangeType(o, type, CultureInfo.InvariantCulture);
        }

        internal static COMException Err(int number, string message)
        {
            return new COMException(message, unchecked((int)0x800A0000) | number);
        }

        internal static COMException NoMember()
        {
            return Err(5941, "The requested member of the collection does not exist.");
        }

        internal static T Item<T>(IList<T> list, int index)
        {
            if (index < 1 || index > list.Count) throw NoMember();
            return list[index - 1];
        }

        internal static string PageNumber(int n, WdPageNumberStyle style)
        {
            if (style == WdPageNumberStyle.wdPageNumberStyleArabic || n <= 0 || n >= 4000) return n.ToString(CultureInfo.InvariantCulture);
            var sb = new StringBuilder();
            int[] v = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
            string[] r = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
            for (int i = 0; i < v.Length; i++)
            {
                for (; n >= v[i]; n -= v[i]) sb.Append(r[i]);
            }
            return style == WdPageNumberStyle.wdPageNumberStyleLowercaseRoman ? sb.ToString().ToLowerInvariant() : sb.ToString();
        }
    }

    // Formatting of one character or one paragraph mark; never changed once made (changes make a copy).
    internal sealed class Props : Dictionary<string, object>
    {
        internal static readonly Props Empty = new Props();

        internal Props()
        {
        }

        internal Props(Props p) : base(p)
        {
        }

        internal object Get(string key, object def)
        {
            return TryGetValue(key, out object v) ? v : def;
        }

        internal Props With(string key, object value)
        {
            var p = new Props(this);
            if (value == null) p.Remove(key);
            else p[key] = value;
            return p;
        }
    }

    // Where a Font, ParagraphFormat, Borders or Shading object reads and writes: the characters or the paragraphs of a
    // range, or (Replacement.Font) a set of values of its own.
    internal sealed class Bag
    {
        readonly RangeClass r;
        readonly bool para;
        internal readonly Props Own;

        internal Bag(RangeClass r, bool para)
        {
            this.r = r;
            this.para = para;
        }

        internal Bag()
        {
            Own = new Props();
        }

        internal T Get<T>(string key, T def)
        {
            bool mixed = false;
            object v = Own != null ? Own.Get(key, def) : r.st.Get(r.s, r.e, para, key, def, out mixed);
            if (!mixed) return (T)v;
            if (typeof(T) == typeof(string)) return (T)(object)"";
            if (typeof(T) == typeof(object)) return default(T);
            return StandIn.Arg<T>(StandIn.Undefined, def);
        }

        internal void Set(string key, object value)
        {
            if (Own != null) Own[key] = value;
            else r.st.Set(r.s, r.e, para, k => k.With(key, value));
        }

        internal void Change(Func<Props, Props> change)
        {
            r.st.Set(r.s, r.e, para, change);
        }
    }

    // One text of a document (the main text, a header or footer, a comment, a footnote): its characters with "\r" paragraph
    // marks and a last paragraph mark that stays, the formatting of each character (C) and of each paragraph (P, read at the
    // paragraph's mark), and the ranges over it, which move as Word's do when the text changes.
    // Inside tables a cell ends with CellEnd and a row with RowEnd; both read as "\r\a" in Range.Text, as in Word.
    internal sealed class Story
    {
        internal const char CellEnd = '\a', RowEnd = '\uE007', Break = '\f', NoteMark = '\u0002';
        internal static readonly string[] FontKeys = { "Name", "Size", "Bold", "Italic", "Underline", "StrikeThrough", "ColorIndex", "Color", "Highlight", "Superscript", "Subscript" };
        internal readonly DocumentClass Doc;
        internal readonly object Owner;
        internal readonly StringBuilder T = new StringBuilder();
        internal readonly List<Props> C = new List<Props>(), P = new List<Props>();
        internal readonly List<FieldClass> Fields = new List<FieldClass>();
        internal int Version, TextVersion;
        readonly List<WeakReference> tracked = new List<WeakReference>();
        int pruneAt = 64, marksVersion = -1;
        int[] marks;

        internal Story(DocumentClass doc, object owner, string text)
        {
            Doc = doc;
            Owner = owner;
            T.Append('\r');
            C.Add(Props.Empty);
            P.Add(Props.Empty);
            if (!string.IsNullOrEmpty(text)) Splice(0, 0, Norm(text), Props.Empty, Props.Empty);
        }

        internal int Length => T.Length;

        internal Story Clone(object owner)
        {
            var s = new Story(Doc, owner, null);
            s.T.Clear().Append(T.ToString());
            s.C.Clear();
            s.C.AddRange(C);
            s.P.Clear();
            s.P.AddRange(P);
            return s;
        }

        internal static string Norm(string s)
        {
            return (s ?? "").Replace("\r\n", "\r").Replace('\n', '\r');
        }

        internal bool IsMark(int i)
        {
            char c = T[i];
            return c == '\r' || c == CellEnd || c == RowEnd || (c == Break && C[i].ContainsKey("Sect"));
        }

        internal int[] Marks
        {
            get
            {
                if (marksVersion != TextVersion)
                {
                    var l = new List<int>();
                    for (int i = 0; i < T.Length; i++)
                    {
                        if (IsMark(i)) l.Add(i);
                    }
                    marks = l.ToArray();
                    marksVersion = TextVersion;
                }
                return marks;
            }
        }

        // The mark that ends the paragraph holding pos, and where that paragraph starts.
        internal int MarkAt(int pos)
        {
            int[] m = Marks;
            int i = Array.BinarySearch(m, Math.Max(0, Math.Min(pos, T.Length - 1)));
            return m[i >= 0 ? i : ~i];
        }

        internal int ParaStart(int pos)
        {
            int[] m = Marks;
            int i = Array.BinarySearch(m, Math.Max(0, Math.Min(pos, T.Length - 1)));
            i = i >= 0 ? i : ~i;
            return i == 0 ? 0 : m[i - 1] + 1;
        }

        // The marks of the paragraphs that [s, e) touches.
        internal IEnumerable<int> ParaMarks(int s, int e)
        {
            int first = MarkAt(s), last = MarkAt(e > s ? e - 1 : s);
            return Marks.Where(m => m >= first && m <= last);
        }

        internal string Text(int s, int e)
        {
            var sb = new StringBuilder();
            for (int i = s; i < e && i < T.Length; i++)
            {
                char c = T[i];
                if (c == CellEnd || c == RowEnd) sb.Append("\r\a");
                else sb.Append(c);
            }
            return sb.ToString();
        }

        internal void Track(RangeClass r)
        {
            if (tracked.Count >= pruneAt)
            {
                tracked.RemoveAll(w => !w.IsAlive);
                pruneAt = Math.Max(64, tracked.Count * 2);
            }
            tracked.Add(new WeakReference(r));
        }

        internal void Untrack(RangeClass r)
        {
            tracked.RemoveAll(w => w.Target == r);
        }

        // Removes [s, e) and puts text there with the given formatting; the ranges over the story move as in Word (a sticky
        // one, a table's, takes in text put at its start). Every change to the main text goes through Splice or Put, which
        // log how to take it back for Undo.
        internal void Splice(int s, int e, string text, Props c, Props p)
        {
            Splice(s, e, text, Enumerable.Repeat(c, text.Length).ToList(), Enumerable.Repeat(p, text.Length).ToList());
        }

        internal void Splice(int s, int e, string text, List<Props> c, List<Props> p)
        {
            int n = text.Length, d = n - (e - s);
            Doc.Log(this)?.Add(Undo(s, s + n, T.ToString(s, e - s), C.GetRange(s, e - s), P.GetRange(s, e - s)));
            T.Remove(s, e - s).Insert(s, text);
            C.RemoveRange(s, e - s);
            P.RemoveRange(s, e - s);
            C.InsertRange(s, c);
            P.InsertRange(s, p);
            Version++;
            TextVersion++;
            foreach (WeakReference w in tracked)
            {
                if (!(w.Target is RangeClass r)) continue;
                bool collapsed = r.s == r.e;
                r.s = r.s >= e && !(r.Sticky && r.s == s) ? r.s + d : r.s > s ? s : r.s;
                r.e = r.e > e || (r.e == e && s < e) ? r.e + d : r.e > s ? s : r.e;
                if (collapsed || r.e < r.s) r.e = r.s;
            }
        }

        Action Undo(int s, int e, string text, List<Props> c, List<Props> p) => () => Splice(s, e, text, c, p);

        // Changes characters (same count) or formatting in place: (position, character or '\0' to keep it, C, P).
        internal void Put(List<(int I, char Ch, Props C, Props P)> changes)
        {
            Doc.Log(this)?.Add(Undo(changes.Select(x => (x.I, T[x.I], C[x.I], P[x.I])).ToList()));
            foreach (var x in changes)
            {
                if (x.Ch != '\0' && T[x.I] != x.Ch)
                {
                    T[x.I] = x.Ch;
                    TextVersion++;
                }
                C[x.I] = x.C;
                P[x.I] = x.P;
            }
            Version++;
        }

        Action Undo(List<(int, char, Props, Props)> old) => () => Put(old);

        // Formatting that text put at pos takes: the character before it in its paragraph, else the one after.
        internal Props Inherit(int pos)
        {
            Props c = pos > 0 && !IsMark(pos - 1) ? C[pos - 1] : C[Math.Min(pos, T.Length - 1)];
            return new[] { "Sect", "Rev", "RevAuthor" }.Aggregate(c, (q, k) => q.ContainsKey(k) ? q.With(k, null) : q);
        }

        // Replaces [s, e) by text as Range.Text does: the story's last paragraph mark and table cell/row ends stay.
        internal int Replace(int s, int e, string text, RangeClass self)
        {
            text = Norm(text);
            int last = T.Length - 1, keptLast = s < e && s <= last && e > last ? 1 : 0;
            s = Math.Max(0, Math.Min(s, last));
            e = Math.Max(s, Math.Min(e, last));
            using (Doc.Op(this))
            {
                int kept = 0, segEnd = e;
                for (int i = e - 1; i >= s; i--)
                {
                    if (T[i] != CellEnd && T[i] != RowEnd) continue;
                    if (i + 1 < segEnd) Splice(i + 1, segEnd, "", Props.Empty, Props.Empty);
                    segEnd = i;
                    kept++;
                }
                Props c = s > 0 && !IsMark(s - 1) ? Inherit(s) : Inherit(segEnd), p = P[MarkAt(segEnd)];
                int at = s;
                if (this == Doc.Main && Doc.TrackRevisions)
                {
                    // Tracked: text a revision inserted goes, other text stays as a deletion, the new text follows it as an insertion.
                    for (int i = segEnd - 1; i >= s; i--)
                    {
                        if (Equals(C[i].Get("Rev", null), WdRevisionType.wdRevisionInsert))
                        {
                            Splice(i, i + 1, "", Props.Empty, Props.Empty);
                            segEnd--;
                        }
                    }
                    Put(Enumerable.Range(s, segEnd - s).Select(i => (i, '\0', C[i].With("Rev", WdRevisionType.wdRevisionDelete).With("RevAuthor", Doc.App.UserName), P[i])).ToList());
                    at = segEnd;
                    c = c.With("Rev", WdRevisionType.wdRevisionInsert).With("RevAuthor", Doc.App.UserName);
                }
                Splice(at, segEnd, text, c, p);
                if (self != null)
                {
                    self.s = at;
                    self.e = at + text.Length + kept + keptLast;
                }
            }
            return text.Length;
        }

        internal object Get(int s, int e, bool para, string key, object def, out bool mixed)
        {
            mixed = false;
            IEnumerable<Props> props;
            if (para) props = ParaMarks(s, e).Select(m => P[m]);
            else if (s >= e) props = new[] { Inherit(s) };
            else
            {
                var idx = Enumerable.Range(s, Math.Min(e, T.Length) - s).ToList();
                if (idx.Any(i => !IsMark(i))) idx.RemoveAll(IsMark);
                props = idx.Select(i => C[i]);
            }
            object first = null;
            bool any = false;
            foreach (Props p in props.Distinct())
            {
                object v = p.Get(key, def);
                if (!any) first = v;
                else if (!Equals(first, v)) mixed = true;
                any = true;
            }
            return any ? first : def;
        }

        internal void Set(int s, int e, bool para, Func<Props, Props> change)
        {
            var done = new Dictionary<Props, Props>();
            Props Changed(Props p)
            {
                if (!done.TryGetValue(p, out Props q)) done[p] = q = change(p);
                return q;
            }
            IEnumerable<int> at = para ? ParaMarks(s, e) : Enumerable.Range(s, Math.Max(0, Math.Min(e, T.Length) - s));
            var changes = at.Select(i => (i, '\0', para ? C[i] : Changed(C[i]), para ? Changed(P[i]) : P[i])).ToList();
            if (changes.Count == 0) return;
            using (Doc.Op(this))
            {
                Put(changes);
            }
        }

        // Where this story stands in the main text (for page and section numbers): a header at its section's start,
        // a comment at its scope, a footnote at its reference.
        internal int MainPos(int pos)
        {
            if (this == Doc.Main) return pos;
            if (Owner is SectionData sd) return Doc.SectionList().Where(x => x.Data == sd).Select(x => x.Start).FirstOrDefault();
            if (Owner is CommentClass cm) return cm.A.s;
            if (Owner is FootnoteClass fn) return fn.A.s;
            return 0;
        }
    }

    // Something kept at a place of the main text (table, comment, footnote, table of contents, field): its range moves with
    // edits like any other range, and undo puts it back.
    public abstract class Anchored
    {
        internal RangeClass A;
    }

    // The settings a section break carries: page setup, page numbering, headers and footers.
    internal sealed class SectionData
    {
        internal static int Changes;
        internal readonly Dictionary<string, object> Setup = new Dictionary<string, object>();
        internal WdPageNumberStyle NumberStyle;
        internal bool Restart;
        internal int StartingNumber = 1;
        internal readonly Dictionary<int, HeaderFooterData> HF = new Dictionary<int, HeaderFooterData>();

        internal T Get<T>(string key, T def)
        {
            return Setup.TryGetValue(key, out object v) ? (T)v : def;
        }

        // The copy a new section break takes; the section after the break then shows its headers "same as previous".
        internal SectionData Split()
        {
            var n = new SectionData { NumberStyle = NumberStyle, Restart = Restart, StartingNumber = StartingNumber };
            foreach (var kv in Setup) n.Setup[kv.Key] = kv.Value;
            foreach (var kv in HF)
            {
                n.HF[kv.Key] = new HeaderFooterData { Link = kv.Value.Link, Story = kv.Value.Story.Clone(n) };
                kv.Value.Link = true;
            }
            return n;
        }
    }

    internal sealed class HeaderFooterData
    {
        internal Story Story;
        internal bool Link;
    }
}
