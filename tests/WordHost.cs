using System;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using AsistenSkripsi.TaskPane;
using Extensibility;
using Office = Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.Tests
{
    /// <summary>
    /// Word's part, as example/ plays it: the stand-in Word with one document, the add-in created and connected as Word
    /// connects it (OnConnection with its COMAddIn, CTPFactoryAvailable, GetCustomUI, OnStartupComplete). <see cref="Macro"/>
    /// calls COMAddIn.Object as a VBA macro does (late-bound); <see cref="Click"/> is a ribbon button as Word calls its
    /// onAction. Dispose shuts the add-in down.
    /// </summary>
    sealed class WordHost : IDisposable
    {
        Array custom = new object[0];

        public Word.ApplicationClass Word { get; } = new Word.ApplicationClass { Visible = true };
        public Office.COMAddInClass ComAddIn { get; } = new Office.COMAddInClass();
        public TaskPaneAddin Addin { get; } = new TaskPaneAddin();
        public Word.Document Document { get; }
        public string RibbonXml { get; }

        public WordHost(string text = "BAB I PENDAHULUAN\rLatar belakang penelitian.")
        {
            Document = Word.Documents.Add();
            Document.Content.Text = text;
            ((IDTExtensibility2)Addin).OnConnection(Word, ext_ConnectMode.ext_cm_Startup, ComAddIn, ref custom);
            ((Office.ICustomTaskPaneConsumer)Addin).CTPFactoryAvailable(new Office.CTPFactory());
            RibbonXml = ((Office.IRibbonExtensibility)Addin).GetCustomUI("Microsoft.Word.Document");
            ((IDTExtensibility2)Addin).OnStartupComplete(ref custom);
        }

        /// <summary>
        /// Calls a method of COMAddIn.Object by name as a VBA macro does through IDispatch; omitted trailing optional
        /// arguments take their defaults. (`dynamic` can't bind here: it reads every member's signature, and some name WPF.)
        /// </summary>
        public object Macro(string name, params object[] args)
        {
            object target = ComAddIn.Object;
            MethodInfo method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Single(m => m.Name == name && m.GetParameters().Length >= args.Length && m.GetParameters().Count(p => !p.IsOptional) <= args.Length);
            object[] values = method.GetParameters().Select((p, i) => i < args.Length ? args[i] : p.DefaultValue).ToArray();
            try
            {
                return method.Invoke(target, values);
            }
            catch (TargetInvocationException ex)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// Calls a dialog wrapper (Show…Dialog) as a macro does: <paramref name="users"/> drive the dialog it opens and, in
        /// order, the windows that opens (see <see cref="Ui.Windows"/>). Returns the wrapper's result.
        /// </summary>
        public string Show(string method, object[] args, params Action<System.Windows.Forms.Form>[] users)
        {
            string result = null;
            Ui.Windows(() => result = (string)Macro(method, args), users);
            return result;
        }

        /// <summary>The ribbon's buttons: id and onAction callback.</summary>
        public (string Id, string OnAction)[] Buttons() =>
            XDocument.Parse(RibbonXml).Descendants().Where(e => e.Name.LocalName == "button")
                .Select(e => ((string)e.Attribute("id"), (string)e.Attribute("onAction"))).ToArray();

        public void Click(string id)
        {
            string callback = Buttons().Single(b => b.Id == id).OnAction;
            Addin.GetType().InvokeMember(callback, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, Addin, new object[] { new Office.RibbonControl(id) });
        }

        public void Dispose()
        {
            ((IDTExtensibility2)Addin).OnBeginShutdown(ref custom);
            ((IDTExtensibility2)Addin).OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
        }
    }
}
