// Stand-in for Word's interop (not the real interop; a plain in-memory Word for running the add-in here): inline pictures.
// The in-memory document is text only and holds no pictures, so its collections of inline and floating shapes are empty.
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("000209A9-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface InlineShapes : IEnumerable
    {
        int Count { get; }
        InlineShape this[int Index] { get; }
    }

    [ComImport, Guid("000209A8-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface InlineShape
    {
        float Width { get; set; }
        float Height { get; set; }
        Range Range { get; }
    }

    public class InlineShapesClass : InlineShapes
    {
        readonly List<InlineShape> list;

        internal InlineShapesClass(List<InlineShape> list)
        {
            this.list = list;
        }

        public int Count => list.Count;
        public InlineShape this[int Index] => list[Index - 1];
        public IEnumerator GetEnumerator() => list.GetEnumerator();
    }

    [ComImport, Guid("000209B5-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ShapeRange
    {
        int Count { get; }
    }

    public class ShapeRangeClass : ShapeRange
    {
        public int Count => 0;
    }
}
