// Stand-in for Word's interop (not the real interop; a plain in-memory Word for running the add-in here): Find and Replacement.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("000209B0-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Find
    {
        string Text { get; set; }
        Replacement Replacement { get; }
        bool MatchCase { get; set; }
        bool MatchWholeWord { get; set; }
        bool MatchWildcards { get; set; }
        bool Forward { get; set; }
        WdFindWrap Wrap { get; set; }
        void ClearFormatting();
        bool Execute([In, Optional] ref object FindText, [In, Optional] ref object MatchCase, [In, Optional] ref object MatchWholeWord, [In, Optional] ref object MatchWildcards, [In, Optional] ref object MatchSoundsLike, [In, Optional] ref object MatchAllWordForms, [In, Optional] ref object Forward, [In, Optional] ref object Wrap, [In, Optional] ref object Format, [In, Optional] ref object ReplaceWith, [In, Optional] ref object Replace, [In, Optional] ref object MatchKashida, [In, Optional] ref object MatchDiacritics, [In, Optional] ref object MatchAlefHamza, [In, Optional] ref object MatchControl);
    }

    [ComImport, Guid("000209B1-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Replacement
    {
        string Text { get; set; }
        Font Font { get; }
        void ClearFormatting();
    }

    public class ReplacementClass : Replacement
    {
        internal readonly Bag Format = new Bag();

        public string Text { get; set; } = "";
        public Font Font => new FontClass(Format);
        public void ClearFormatting() => Format.Own.Clear();
    }

    // Plain text search over a range's story, with Word's special characters (^p, ^t, ^#, …) and, with MatchWildcards,
    // Word's wildcards (? * @ [ ] [! ] { } < > ( ) and \1 in the replacement). A range not yet found in is searched within;
    // once found, the range is the match and the next search goes on after it; wdFindContinue wraps round the story.
    public class FindClass : Find
    {
        readonly RangeClass r;
        bool found;
        int foundS, foundE;

        internal FindClass(RangeClass r)
        {
            this.r = r;
        }

        public string Text { get; set; } = "";
        public Replacement Replacement { get; } = new ReplacementClass();
        public bool MatchCase { get; set; }
        public bool MatchWholeWord { get; set; }
        public bool MatchWildcards { get; set; }
        public bool Forward { get; set; } = true;
        public WdFindWrap Wrap { get; set; } = WdFindWrap.wdFindStop;

        public void ClearFormatting()
        {
        }

        public bool Execute(object FindText = null, object MatchCase = null, object MatchWholeWord = null, object MatchWildcards = null, object MatchSoundsLike = null, object MatchAllWordForms = null, object Forward = null, object Wrap = null, object Format = null, object ReplaceWith = null, object Replace = null, object MatchKashida = null, object MatchDiacritics = null, object MatchAlefHamza = null, object MatchControl = null)
        {
            Text = StandIn.Arg(FindText, Text);
            this.MatchCase = StandIn.Arg(MatchCase, this.MatchCase);
            this.MatchWholeWord = StandIn.Arg(MatchWholeWord, this.MatchWholeWord);
            this.MatchWildcards = StandIn.Arg(MatchWildcards, this.MatchWildcards);
            this.Forward = StandIn.Arg(Forward, this.Forward);
            this.Wrap = StandIn.Arg(Wrap, this.Wrap);
            var rep = (ReplacementClass)Replacement;
            rep.Text = StandIn.Arg(ReplaceWith, rep.Text);
            var replace = StandIn.Arg(Replace, WdReplace.wdReplaceNone);
            if (string.IsNullOrEmpty(Text)) return false;
            Regex rx = Pattern();
            Story st = r.st;
            bool within = r.s < r.e && !(found && r.s == foundS && r.e == foundE);
            (int, int) after = (r.e, st.Length), before = (0, r.s);
            var spans = new List<(int, int)>();
            if (within) spans.Add((r.s, r.e));
            else spans.Add(this.Forward ? after : before);
            if (this.Wrap == WdFindWrap.wdFindContinue)
            {
                if (within) spans.Add(this.Forward ? after : before);
                spans.Add(this.Forward ? before : after);
            }
            if (replace == WdReplace.wdReplaceAll)
            {
                int count = 0;
                using (st.Doc.Op(st))
                {
                    foreach (var (s, e) in spans.OrderByDescending(x => x.Item1))
                    {
                        foreach (Match m in Matches(rx, st, s, e).Reverse()) count += Put(st, m, rep);
                    }
                }
                return count > 0;
            }
            foreach (var (s, e) in spans)
            {
                var matches = Matches(rx, st, s, e);
                Match m = this.Forward ? matches.FirstOrDefault() : matches.LastOrDefault();
                if (m == null) continue;
                r.s = m.Index;
                r.e = m.Index + m.Length;
                if (replace == WdReplace.wdReplaceOne)
                {
                    int n = Put(st, m, rep);
                    r.s = m.Index;
                    r.e = m.Index + n;
                }
                found = true;
                foundS = r.s;
                foundE = r.e;
                return true;
            }
            return false;
        }

        bool Find.Execute(ref object FindText, ref object MatchCase, ref object MatchWholeWord, ref object MatchWildcards, ref object MatchSoundsLike, ref object MatchAllWordForms, ref object Forward, ref object Wrap, ref object Format, ref object ReplaceWith, ref object Replace, ref object MatchKashida, ref object MatchDiacritics, ref object MatchAlefHamza, ref object MatchControl)
        {
            return Execute(FindText, MatchCase, MatchWholeWord, MatchWildcards, MatchSoundsLike, MatchAllWordForms, Forward, Wrap, Format, ReplaceWith, Replace, MatchKashida, MatchDiacritics, MatchAlefHamza, MatchControl);
        }

        static IEnumerable<Match> Matches(Regex rx, Story st, int s, int e)
        {
            if (e <= s) return new Match[0];
            string text = st.T.ToString(0, e);
            var list = new List<Match>();
            for (Match m = rx.Match(text, s); m.Success; m = m.NextMatch())
            {
                if (m.Length > 0) list.Add(m);
            }
            return list;
        }

        // Replaces one match by the replacement text (and its font, where set); returns the new text's length.
        int Put(Story st, Match m, ReplacementClass rep)
        {
            var sb = new StringBuilder();
            string t = rep.Text ?? "";
            for (int i = 0; i < t.Length; i++)
            {
                if (MatchWildcards && t[i] == '\\' && i + 1 < t.Length && char.IsDigit(t[i + 1])) sb.Append(m.Groups[t[++i] - '0'].Value);
                else if (t[i] == '^' && i + 1 < t.Length) sb.Append(Special(t, ref i, true, m.Value));
                else sb.Append(t[i]);
            }
            int n = st.Replace(m.Index, m.Index + m.Length, sb.ToString(), null);
            foreach (var kv in rep.Format.Own) st.Set(m.Index, m.Index + n, false, p => p.With(kv.Key, kv.Value));
            return n;
        }

        // ^p ^t ^l ^m ^b ^s ^^ ^nnn (a character code), and in search ^? ^# ^$ ^w; in a replacement ^& is the match.
        static string Special(string t, ref int i, bool replacement, string match)
        {
            char c = t[++i];
            if (char.IsDigit(c))
            {
                int j = i;
                while (j < t.Length && j < i + 3 && char.IsDigit(t[j])) j++;
                string code = ((char)int.Parse(t.Substring(i, j - i), CultureInfo.InvariantCulture)).ToString();
                i = j - 1;
                return replacement ? code : Regex.Escape(code);
            }
            switch (c)
            {
                case 'p': return replacement ? "\r" : "\\r";
                case 't': return replacement ? "\t" : "\\t";
                case 'l': return replacement ? "\v" : "\\v";
                case 'm': case 'b': return replacement ? "\f" : "\\f";
                case 's': return "\u00A0";
                case '&': return replacement ? match : "\\^&";
                case '?': return replacement ? "^?" : ".";
                case '#': return replacement ? "^#" : "\\d";
                case '$': return replacement ? "^$" : "\\p{L}";
                case 'w': return replacement ? "^w" : "[ \\t\\u00A0]+";
            }
            return replacement ? c.ToString() : Regex.Escape(c.ToString());
        }

        Regex Pattern()
        {
            var sb = new StringBuilder();
            string t = Text;
            for (int i = 0; i < t.Length; i++)
            {
                char c = t[i];
                if (c == '^' && i + 1 < t.Length) sb.Append(Special(t, ref i, false, null));
                else if (!MatchWildcards) sb.Append(Regex.Escape(c.ToString()));
                else if (c == '\\' && i + 1 < t.Length) sb.Append(Regex.Escape(t[++i].ToString()));
                else if (c == '?') sb.Append('.');
                else if (c == '*') sb.Append(".*?");
                else if (c == '@') sb.Append('+');
                else if (c == '<') sb.Append(@"\b(?=\w)");
                else if (c == '>') sb.Append(@"\b(?<=\w)");
                else if (c == '(' || c == ')') sb.Append(c);
                else if (c == '{')
                {
                    int j = t.IndexOf('}', i);
                    sb.Append(t.Substring(i, j - i + 1).Replace(';', ','));
                    i = j;
                }
                else if (c == '[')
                {
                    int j = t.IndexOf(']', i + 2);
                    string set = t.Substring(i + 1, j - i - 1).Replace("^t", "\t").Replace("^p", "\r");
                    sb.Append('[').Append(set.StartsWith("!") ? "^" + set.Substring(1).Replace("\\", "\\\\") : set.Replace("\\", "\\\\")).Append(']');
                    i = j;
                }
                else sb.Append(Regex.Escape(c.ToString()));
            }
            string pattern = MatchWholeWord && !MatchWildcards ? @"(?<![\w])(?:" + sb + @")(?![\w])" : sb.ToString();
            return new Regex(pattern, RegexOptions.Singleline | RegexOptions.CultureInvariant | (MatchCase || MatchWildcards ? RegexOptions.None : RegexOptions.IgnoreCase));
        }
    }
}
