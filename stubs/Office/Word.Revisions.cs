// Stand-in for Word's interop (not the real interop; a plain in-memory Word for running the add-in here): tracked changes and Compare.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("00020980-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Revisions
    {
        int Count { get; }
        Revision this[int Index] { get; }
    }

    [ComImport, Guid("00020981-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Revision
    {
        WdRevisionType Type { get; }
        void Accept();
    }

    // The tracked changes of the main text: each run of characters inserted or deleted by one author is one revision.
    public class RevisionsClass : Revisions
    {
        readonly DocumentClass d;

        internal RevisionsClass(DocumentClass d)
        {
            this.d = d;
        }

        List<RevisionClass> List()
        {
            var list = new List<RevisionClass>();
            Story st = d.Main;
            for (int i = 0; i < st.Length;)
            {
                object type = st.C[i].Get("Rev", null), author = st.C[i].Get("RevAuthor", null);
                int j = i + 1;
                while (j < st.Length && Equals(st.C[j].Get("Rev", null), type) && Equals(st.C[j].Get("RevAuthor", null), author)) j++;
                if (type != null) list.Add(new RevisionClass(st, i, j, (WdRevisionType)type));
                i = j;
            }
            return list;
        }

        public int Count => List().Count;
        public Revision this[int Index] => StandIn.Item(List(), Index);
    }

    public class RevisionClass : Anchored, Revision
    {
        internal RevisionClass(Story st, int start, int end, WdRevisionType type)
        {
            A = new RangeClass(st, start, end);
            Type = type;
        }

        public WdRevisionType Type { get; }

        // An insertion stays as plain text; a deletion goes.
        public void Accept()
        {
            Story st = A.st;
            using (st.Doc.Op(st))
            {
                if (Type == WdRevisionType.wdRevisionDelete) st.Splice(A.s, A.e, "", Props.Empty, Props.Empty);
                else st.Set(A.s, A.e, false, p => p.With("Rev", null).With("RevAuthor", null));
            }
        }
    }

    // Compare: the revised text with the differences from the original (word by word) as tracked insertions and deletions.
    internal static class Compare
    {
        internal static void Into(Story target, Story original, Story revised, string author)
        {
            var a = Tokens(original);
            var b = Tokens(revised);
            var text = new StringBuilder();
            var c = new List<Props>();
            var p = new List<Props>();
            void Add(Story st, Match m, object rev)
            {
                text.Append(m.Value);
                for (int i = m.Index; i < m.Index + m.Length; i++)
                {
                    c.Add(rev == null ? st.C[i] : st.C[i].With("Rev", rev).With("RevAuthor", author));
                    p.Add(st.P[i]);
                }
            }
            foreach (var (op, i, j) in Diff(a.Select(m => m.Value).ToArray(), b.Select(m => m.Value).ToArray()))
            {
                if (op == '-') Add(original, a[i], WdRevisionType.wdRevisionDelete);
                else Add(revised, b[j], op == '+' ? (object)WdRevisionType.wdRevisionInsert : null);
            }
            using (target.Doc.Op(target))
            {
                target.Splice(0, target.Length - 1, text.ToString(), c, p);
            }
        }

        static Match[] Tokens(Story st)
        {
            return Regex.Matches(st.T.ToString(0, st.Length - 1), @"\w+|\s|[^\w\s]").Cast<Match>().ToArray();
        }

        // Myers' difference of two token lists: ('=', i, j) kept, ('-', i, _) only in a, ('+', _, j) only in b.
        static List<(char, int, int)> Diff(string[] a, string[] b)
        {
            int n = a.Length, m = b.Length, max = n + m;
            var v = new int[2 * max + 2];
            var trace = new List<int[]>();
            int end = -1;
            for (int d = 0; d <= max && end < 0; d++)
            {
                var w = new int[2 * d + 3];
                Array.Copy(v, max - d, w, 0, 2 * d + 1);
                trace.Add(w);
                for (int k = -d; k <= d; k += 2)
                {
                    int x = k == -d || (k != d && v[max + k - 1] < v[max + k + 1]) ? v[max + k + 1] : v[max + k - 1] + 1, y = x - k;
                    while (x < n && y < m && a[x] == b[y])
                    {
                        x++;
                        y++;
                    }
                    v[max + k] = x;
                    if (x >= n && y >= m)
                    {
                        end = d;
                        break;
                    }
                }
            }
            var ops = new List<(char, int, int)>();
            int px = n, py = m;
            for (int d = Math.Max(end, 0); d > 0; d--)
            {
                int[] w = trace[d];
                int k = px - py;
                int prevK = k == -d || (k != d && w[k - 1 + d] < w[k + 1 + d]) ? k + 1 : k - 1, prevX = w[prevK + d], prevY = prevX - prevK;
                for (; px > prevX && py > prevY; px--, py--) ops.Add(('=', px - 1, py - 1));
                if (prevK == k + 1) ops.Add(('+', -1, py - 1));
                else ops.Add(('-', px - 1, -1));
                px = prevX;
                py = prevY;
            }
            for (; px > 0 && py > 0; px--, py--) ops.Add(('=', px - 1, py - 1));
            ops.Reverse();
            return ops;
        }
    }
}
