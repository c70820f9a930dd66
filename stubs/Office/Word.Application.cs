// Stand-in for Word's interop (not the real interop; a plain in-memory Word for running the add-in here): Application, documents, windows, templates.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("00020970-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface _Application
    {
        Documents Documents { get; }
        Document ActiveDocument { get; }
        Window ActiveWindow { get; }
        Selection Selection { get; }
        bool ScreenUpdating { get; set; }
        bool Visible { get; set; }
        string StatusBar { get; set; }
        UndoRecord UndoRecord { get; }
        Templates Templates { get; }
        AddIns AddIns { get; }
        CaptionLabels CaptionLabels { get; }
        float CentimetersToPoints(float Centimeters);
        float LinesToPoints(float Lines);
        void Activate();
        Document CompareDocuments(Document OriginalDocument, Document RevisedDocument, WdCompareDestination Destination = WdCompareDestination.wdCompareDestinationNew, WdGranularity Granularity = WdGranularity.wdGranularityWordLevel, bool CompareFormatting = true, bool CompareCaseChanges = true, bool CompareWhitespace = true, bool CompareTables = true, bool CompareHeaders = true, bool CompareFootnotes = true, bool CompareTextboxes = true, bool CompareFields = true, bool CompareComments = true, bool CompareMoves = true, string RevisedAuthor = "", bool IgnoreAllComparisonWarnings = false);
        object Run(string MacroName, [In, Optional] ref object varg1, [In, Optional] ref object varg2, [In, Optional] ref object varg3, [In, Optional] ref object varg4, [In, Optional] ref object varg5, [In, Optional] ref object varg6, [In, Optional] ref object varg7, [In, Optional] ref object varg8, [In, Optional] ref object varg9, [In, Optional] ref object varg10, [In, Optional] ref object varg11, [In, Optional] ref object varg12, [In, Optional] ref object varg13, [In, Optional] ref object varg14, [In, Optional] ref object varg15, [In, Optional] ref object varg16, [In, Optional] ref object varg17, [In, Optional] ref object varg18, [In, Optional] ref object varg19, [In, Optional] ref object varg20, [In, Optional] ref object varg21, [In, Optional] ref object varg22, [In, Optional] ref object varg23, [In, Optional] ref object varg24, [In, Optional] ref object varg25, [In, Optional] ref object varg26, [In, Optional] ref object varg27, [In, Optional] ref object varg28, [In, Optional] ref object varg29, [In, Optional] ref object varg30);
    }

    [ComVisible(false)]
    public interface ApplicationEvents4_Event
    {
        event ApplicationEvents4_DocumentOpenEventHandler DocumentOpen;
        event ApplicationEvents4_NewDocumentEventHandler NewDocument;
        event ApplicationEvents4_DocumentBeforeCloseEventHandler DocumentBeforeClose;
        event ApplicationEvents4_WindowSelectionChangeEventHandler WindowSelectionChange;
    }

    [ComImport, Guid("00020970-0000-0000-C000-000000000046"), CoClass(typeof(ApplicationClass))]
    public interface Application : _Application, ApplicationEvents4_Event
    {
    }

    // Word itself: its open documents (the last opened or created is active, each with a window and a selection), its
    // settings, Normal.dotm as its only template, and the events it raises.
    public class ApplicationClass : Application
    {
        internal readonly List<DocumentClass> DocList = new List<DocumentClass>();
        internal readonly List<string> Labels = new List<string> { "Equation", "Figure", "Table" };
        internal readonly List<TemplateClass> TemplateList = new List<TemplateClass> { new TemplateClass("Normal.dotm") };
        internal readonly string UserName = Environment.UserName;
        internal DocumentClass Active;
        internal int RecordDepth, RecordSerial, NewCount, CompareCount;
        internal string RecordName;

        public event ApplicationEvents4_DocumentOpenEventHandler DocumentOpen;
        public event ApplicationEvents4_NewDocumentEventHandler NewDocument;
        public event ApplicationEvents4_DocumentBeforeCloseEventHandler DocumentBeforeClose;
        public event ApplicationEvents4_WindowSelectionChangeEventHandler WindowSelectionChange;

        public Documents Documents => new DocumentsClass(this);
        public Document ActiveDocument => Active ?? throw StandIn.Err(4248, "This command is not available because no document is open.");
        public Window ActiveWindow => ((DocumentClass)ActiveDocument).Window;
        public Selection Selection => ((DocumentClass)ActiveDocument).Window.Sel;
        public bool ScreenUpdating { get; set; } = true;
        public bool Visible { get; set; }
        public string StatusBar { get; set; } = "";
        public UndoRecord UndoRecord => new UndoRecordClass(this);
        public Templates Templates => new TemplatesClass(TemplateList);
        public AddIns AddIns => new AddInsClass(TemplateList);
        public CaptionLabels CaptionLabels => new CaptionLabelsClass(Labels);
        public float CentimetersToPoints(float Centimeters) => Centimeters * 72f / 2.54f;
        public float LinesToPoints(float Lines) => Lines * 12f;

        // Brings Word's window to the front; there is no window here.
        public void Activate()
        {
        }

        // Marks the differences of the revised document from the original as tracked changes, in a new document ("Compare
        // Result n") or in either of the two.
        public Document CompareDocuments(Document OriginalDocument, Document RevisedDocument, WdCompareDestination Destination = WdCompareDestination.wdCompareDestinationNew, WdGranularity Granularity = WdGranularity.wdGranularityWordLevel, bool CompareFormatting = true, bool CompareCaseChanges = true, bool CompareWhitespace = true, bool CompareTables = true, bool CompareHeaders = true, bool CompareFootnotes = true, bool CompareTextboxes = true, bool CompareFields = true, bool CompareComments = true, bool CompareMoves = true, string RevisedAuthor = "", bool IgnoreAllComparisonWarnings = false)
        {
            DocumentClass original = (DocumentClass)OriginalDocument, revised = (DocumentClass)RevisedDocument;
            DocumentClass target = Destination == WdCompareDestination.wdCompareDestinationOriginal ? original : Destination == WdCompareDestination.wdCompareDestinationRevised ? revised : Open("Compare Result " + ++CompareCount, "", false);
            Compare.Into(target.Main, original.Main, revised.Main, string.IsNullOrEmpty(RevisedAuthor) ? UserName : RevisedAuthor);
            Active = target;
            return target;
        }

        // Word runs VBA macros from its loaded templates; the add-in's macros live in a template that is not in the sources and
        // no VBA runs here, so every macro is "not loaded" and Run fails as Word's does then.
        public object Run(string MacroName, params object[] args)
        {
            throw new COMException("Unable to run the specified macro", unchecked((int)0x80020003));
        }

        object _Application.Run(string MacroName, ref object varg1, ref object varg2, ref object varg3, ref object varg4, ref object varg5, ref object varg6, ref object varg7, ref object varg8, ref object varg9, ref object varg10, ref object varg11, ref object varg12, ref object varg13, ref object varg14, ref object varg15, ref object varg16, ref object varg17, ref object varg18, ref object varg19, ref object varg20, ref object varg21, ref object varg22, ref object varg23, ref object varg24, ref object varg25, ref object varg26, ref object varg27, ref object varg28, ref object varg29, ref object varg30)
        {
            return Run(MacroName);
        }

        internal DocumentClass Open(string fullName, string text, bool opened)
        {
            var d = new DocumentClass(this, fullName, text);
            DocList.Add(d);
            Active = d;
            if (opened) DocumentOpen?.Invoke(d);
            else NewDocument?.Invoke(d);
            return d;
        }

        internal void Close(DocumentClass d)
        {
            bool cancel = false;
            DocumentBeforeClose?.Invoke(d, ref cancel);
            if (cancel) return;
            DocList.Remove(d);
            if (Active == d) Active = DocList.LastOrDefault();
        }

        internal void OnSelectionChange(SelectionClass sel) => WindowSelectionChange?.Invoke(sel);
    }

    [ComImport, Guid("0002096C-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Documents
    {
        int Count { get; }
        Document Add([In, Optional] ref object Template, [In, Optional] ref object NewTemplate, [In, Optional] ref object DocumentType, [In, Optional] ref object Visible);
        Document Open([In] ref object FileName);
    }

    // Add makes an empty document ("Document1", …) and raises NewDocument; Open reads a text file, one paragraph a line, and
    // raises DocumentOpen.
    public class DocumentsClass : Documents
    {
        readonly ApplicationClass app;

        internal DocumentsClass(ApplicationClass app)
        {
            this.app = app;
        }

        public int Count => app.DocList.Count;

        public Document Add(object Template = null, object NewTemplate = null, object DocumentType = null, object Visible = null)
        {
            return app.Open("Document" + ++app.NewCount, "", false);
        }

        Document Documents.Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible) => Add(Template, NewTemplate, DocumentType, Visible);

        public Document Open(object FileName)
        {
            string path = Path.GetFullPath(StandIn.Arg(FileName, ""));
            if (!File.Exists(path)) throw StandIn.Err(5174, "Sorry, we couldn't find your file. (" + path + ")");
            string text = File.ReadAllText(path).Replace("\r\n", "\r").Replace('\n', '\r');
            return app.Open(path, text.EndsWith("\r") ? text.Substring(0, text.Length - 1) : text, true);
        }

        Document Documents.Open(ref object FileName) => Open(FileName);
    }

    [ComImport, Guid("00020962-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Window
    {
        int Hwnd { get; }
    }

    // A document's window: its selection, and a handle of its own (a number; there is no real window).
    public class WindowClass : Window
    {
        static int next = 0x10010;
        internal readonly SelectionClass Sel;

        internal WindowClass(DocumentClass d)
        {
            Hwnd = next += 2;
            Sel = new SelectionClass(d.Main);
        }

        public int Hwnd { get; }
    }

    [ComImport, Guid("E598E358-2852-42D4-8775-160BD91B7244"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface UndoRecord
    {
        void StartCustomRecord(string Name = "");
        void EndCustomRecord();
    }

    // Marks where a custom undo record starts and ends: the edits between them undo as one.
    public class UndoRecordClass : UndoRecord
    {
        readonly ApplicationClass app;

        internal UndoRecordClass(ApplicationClass app)
        {
            this.app = app;
        }

        public void StartCustomRecord(string Name = "")
        {
            if (app.RecordDepth++ > 0) return;
            app.RecordSerial++;
            app.RecordName = Name;
        }

        public void EndCustomRecord()
        {
            app.RecordDepth = 0;
            app.RecordName = null;
        }
    }

    [ComImport, Guid("000209A2-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Templates : IEnumerable
    {
        new IEnumerator GetEnumerator();
    }

    public class TemplatesClass : Templates
    {
        readonly List<TemplateClass> list;

        internal TemplatesClass(List<TemplateClass> list)
        {
            this.list = list;
        }

        public IEnumerator GetEnumerator() => list.ToList().GetEnumerator();
    }

    [ComImport, Guid("0002096A-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Template
    {
        string Name { get; }
        bool Saved { get; set; }
    }

    public class TemplateClass : Template
    {
        internal TemplateClass(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public bool Saved { get; set; } = true;
    }

    [ComImport, Guid("0002097F-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface AddIns
    {
        AddIn Add(string FileName, [In, Optional] ref object Install);
    }

    // Global templates: Add loads a template file, which then stands among Word's templates.
    public class AddInsClass : AddIns
    {
        readonly List<TemplateClass> list;

        internal AddInsClass(List<TemplateClass> list)
        {
            this.list = list;
        }

        public AddIn Add(string FileName, object Install = null)
        {
            if (!File.Exists(FileName)) throw StandIn.Err(5174, "Sorry, we couldn't find your file. (" + FileName + ")");
            var t = new TemplateClass(Path.GetFileName(FileName));
            list.Add(t);
            return new AddInClass(t.Name);
        }

        AddIn AddIns.Add(string FileName, ref object Install) => Add(FileName, Install);
    }

    [ComImport, Guid("0002097E-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface AddIn
    {
        string Name { get; }
    }

    public class AddInClass : AddIn
    {
        internal AddInClass(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    [ComImport, Guid("00020927-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface CaptionLabels
    {
        CaptionLabel Add(string Name);
    }

    [ComImport, Guid("00020926-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface CaptionLabel
    {
    }

    // Caption labels Word knows (Equation, Figure, Table) and those added.
    public class CaptionLabelsClass : CaptionLabels
    {
        readonly List<string> labels;

        internal CaptionLabelsClass(List<string> labels)
        {
            this.labels = labels;
        }

        public CaptionLabel Add(string Name)
        {
            if (!labels.Contains(Name)) labels.Add(Name);
            return new CaptionLabelClass();
        }
    }

    public class CaptionLabelClass : CaptionLabel
    {
    }
}
