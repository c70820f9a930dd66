// The host's part: plays Word for the add-in. It starts the stand-in Word (stubs/Office) with a document read from a text
// file, creates and connects the add-in as Word does, runs one command (a ribbon button, or a method of the add-in's COM
// object called late-bound as a VBA macro calls it), prints the returned value and the document's text, and shuts down.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Extensibility;
using Office = Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;

static class Program
{
    const string Usage = @"usage: Example.exe [--answer enter|escape] DOCUMENT.txt COMMAND [ARG...]
  DOCUMENT.txt  a text file, one paragraph a line, opened in the stand-in Word
  COMMAND       a button id of the add-in's ribbon (e.g. cbBtnDashboard): Word calls its onAction callback;
                or a public method of the add-in's COM object (COMAddIn.Object), called late-bound with ARG...
  ARG           passed as a VBA macro passes it and turned into the parameter's type as COM does: text, 12, 1.5,
                True/False; [a|b|c] is Array(""a"", ""b"", ""c""); ActiveDocument and Selection are Word's own;
                omitted trailing optional arguments take their defaults
  --answer      a user at the keyboard: presses Enter (the default button) or Escape in each window the command opens";

    [STAThread]
    static int Main(string[] args)
    {
        string answer = null;
        if (args.Length > 1 && args[0] == "--answer")
        {
            answer = args[1];
            args = args.Skip(2).ToArray();
        }
        if (args.Length < 2 || (answer != null && answer != "enter" && answer != "escape"))
        {
            Console.Error.WriteLine(Usage);
            return 2;
        }

        var word = new Word.ApplicationClass { Visible = true };
        Word.Document doc = word.Documents.Open(args[0]);

        var addin = new AsistenSkripsi.TaskPane.TaskPaneAddin();
        var comAddIn = new Office.COMAddInClass();
        Array custom = new object[0];
        ((IDTExtensibility2)addin).OnConnection(word, ext_ConnectMode.ext_cm_Startup, comAddIn, ref custom);
        ((Office.ICustomTaskPaneConsumer)addin).CTPFactoryAvailable(new Office.CTPFactory());
        string ribbonXml = ((Office.IRibbonExtensibility)addin).GetCustomUI("Microsoft.Word.Document");
        ((IDTExtensibility2)addin).OnStartupComplete(ref custom);

        string command = args[1];
        XElement button = Ribbon(ribbonXml).FirstOrDefault(e => e.Name.LocalName == "button" && (string)e.Attribute("id") == command);
        if (answer != null) Answer(answer);
        try
        {
            object result = button != null
                ? Call(addin, (string)button.Attribute("onAction"), new object[] { new Office.RibbonControl(command) })
                : Call(comAddIn.Object, command, Arguments(comAddIn.Object, command, args.Skip(2).ToArray(), word));
            Console.WriteLine("returned: " + (result == null ? "(nothing)" : Convert.ToString(result, CultureInfo.InvariantCulture)));
        }
        catch (Exception ex)
        {
            ex = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
            Console.WriteLine("error: " + ex.GetType().Name + ": " + ex.Message);
        }
        if (answer != null) Pump();

        Print(doc);
        if (word.Documents.Count > 0 && word.ActiveDocument != doc) Print(word.ActiveDocument);

        ((IDTExtensibility2)addin).OnBeginShutdown(ref custom);
        ((IDTExtensibility2)addin).OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
        return 0;
    }

    // The ribbon's elements; customUI that isn't well-formed is reported and not loaded, as Word does.
    static IEnumerable<XElement> Ribbon(string xml)
    {
        try
        {
            return string.IsNullOrEmpty(xml) ? Enumerable.Empty<XElement>() : XDocument.Parse(xml).Descendants().ToList();
        }
        catch (System.Xml.XmlException ex)
        {
            Console.WriteLine("custom UI error: " + ex.Message);
            return Enumerable.Empty<XElement>();
        }
    }

    // A call through IDispatch: by name, on whatever object it is.
    static object Call(object target, string name, object[] values)
    {
        return target.GetType().InvokeMember(name, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, target, values);
    }

    // The arguments as COM hands them to the method: each turned into its parameter's type, defaults for the omitted ones.
    static object[] Arguments(object target, string name, string[] texts, Word.Application word)
    {
        MethodInfo method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(m => m.Name == name && texts.Length <= m.GetParameters().Length && m.GetParameters().Count(p => !p.IsOptional) <= texts.Length)
            ?? throw new MissingMethodException("The add-in's COM object has no method " + name + " taking " + texts.Length + " argument(s).");
        return method.GetParameters().Select((p, i) => i < texts.Length ? Value(texts[i], p.ParameterType, word) : p.DefaultValue).ToArray();
    }

    static object Value(string text, Type type, Word.Application word)
    {
        if (text == "ActiveDocument") return word.ActiveDocument;
        if (text == "Selection") return word.Selection;
        if (text.StartsWith("[") && text.EndsWith("]")) return text.Substring(1, text.Length - 2).Split('|').Cast<object>().ToArray();
        if (type == typeof(object) || type == typeof(string)) return text;
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static void Print(Word.Document doc)
    {
        Console.WriteLine("--- " + doc.Name + " ---");
        Console.WriteLine(doc.Content.Text.TrimEnd('\r').Replace("\r", Environment.NewLine));
    }

    // Word stays open after a command: windows that its background work opens later (an update offer) still come and are answered.
    static void Pump()
    {
        DateTime until = DateTime.Now.AddSeconds(5);
        while (DateTime.Now < until || Application.OpenForms.Count > 0)
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(50);
        }
    }

    // Each window the command opens is answered once with the key, on the window's own thread; one still open at the
    // next look is closed. Enter presses the default button: the form's AcceptButton, else its OK button.
    static void Answer(string key)
    {
        var answered = new HashSet<Form>();
        var timer = new Timer { Interval = 1000 };
        timer.Tick += (s, e) =>
        {
            Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
            if (form == null) return;
            form.Invoke(new Action(() =>
            {
                if (!answered.Add(form))
                {
                    form.Close();
                    return;
                }
                object message = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(form);
                Console.WriteLine("[" + key + "] " + form.Text + (message != null ? ": " + message : ""));
                IButtonControl pressed = key == "enter" ? form.AcceptButton ?? Buttons(form).FirstOrDefault(b => b.DialogResult == DialogResult.OK) : form.CancelButton;
                if (pressed != null) pressed.PerformClick();
                else form.Close();
            }));
        };
        timer.Start();
    }

    static IEnumerable<Button> Buttons(Control root) =>
        root.Controls.Cast<Control>().SelectMany(c => Buttons(c).Prepend(c as Button)).Where(b => b != null);
}
