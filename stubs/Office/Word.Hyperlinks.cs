// Stand-in for Word's interop (not the real interop; a plain in-memory Word for running the add-in here): hyperlinks.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("0002099C-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Hyperlinks
    {
        int Count { get; }
        Hyperlink this[int Index] { get; }
        Hyperlink Add(object Anchor, [In, Optional] ref object Address, [In, Optional] ref object SubAddress, [In, Optional] ref object ScreenTip, [In, Optional] ref object TextToDisplay, [In, Optional] ref object Target);
    }

    [ComImport, Guid("0002099D-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Hyperlink
    {
        string Address { get; set; }
        string TextToDisplay { get; set; }
        Range Range { get; }
    }

    // A document's hyperlinks in text order; Add puts the link on the anchor (its text replaced by TextToDisplay when given)
    // and gives it Word's Hyperlink character style look: blue, underlined.
    public class HyperlinksClass : Hyperlinks
    {
        readonly DocumentClass d;

        internal HyperlinksClass(DocumentClass d)
        {
            this.d = d;
        }

        List<HyperlinkClass> List() => d.HyperlinkList.Where(h => h.A.e > h.A.s).OrderBy(h => h.A.s).ToList();

        public int Count => List().Count;
        public Hyperlink this[int Index] => StandIn.Item(List(), Index);

        public Hyperlink Add(object Anchor, object Address = null, object SubAddress = null, object ScreenTip = null, object TextToDisplay = null, object Target = null)
        {
            var at = (RangeClass)Anchor;
            var link = new HyperlinkClass { Address = StandIn.Arg(Address, "") };
            using (d.Op(at.st))
            {
                link.A = new RangeClass(at.st, at.s, at.e);
                if (StandIn.Given(TextToDisplay)) link.A.Text = StandIn.Arg(TextToDisplay, "");
                link.A.Font.ColorIndex = WdColorIndex.wdBlue;
                link.A.Font.Underline = WdUnderline.wdUnderlineSingle;
                d.HyperlinkList.Add(link);
            }
            return link;
        }

        Hyperlink Hyperlinks.Add(object Anchor, ref object Address, ref object SubAddress, ref object ScreenTip, ref object TextToDisplay, ref object Target) => Add(Anchor, Address, SubAddress, ScreenTip, TextToDisplay, Target);
    }

    public class HyperlinkClass : Anchored, Hyperlink
    {
        public string Address { get; set; }

        public string TextToDisplay
        {
            get => A.Text;
            set => A.Text = value;
        }

        public Range Range => new RangeClass(A.st, A.s, A.e);
    }
}
