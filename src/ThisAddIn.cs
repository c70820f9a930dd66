using System;
using System.Runtime.InteropServices;
using System.Windows;
using Word = Microsoft.Office.Interop.Word;
using Office = Microsoft.Office.Core;

namespace AsistenSkripsi.TaskPane
{
    [ComVisible(true)]
    [Guid("E7D8A291-7643-41BE-B212-A3D4E5F6B7C8")]
    [ProgId("AsistenSkripsi.TaskPane")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public partial class TaskPaneAddin : Extensibility.IDTExtensibility2, Office.ICustomTaskPaneConsumer, Office.IRibbonExtensibility
    {
        private static Word.Application wordApp;
        private Office.ICTPFactory ctpFactory;

        private bool isStarted;

        private bool isEnsuringShortcuts;

        private bool isClosing;

        public static TaskPaneAddin Instance
        {
            get
            {
                return instance;
            }
            private set
            {
                instance = value;
            }
        }

        public static Word.Application WordApp
        {
            get
            {
                if (wordApp == null)
                {
                    try
                    {
                        wordApp = Marshal.GetActiveObject(azm.ben.A()) as Word.Application;
                    }
                    catch
                    {
                    }
                }
                return wordApp;
            }
            set
            {
                wordApp = value;
            }
        }

        public Office.CustomTaskPane CustomTaskPane
        {
            get
            {
                return customTaskPane;
            }
            private set
            {
                customTaskPane = value;
            }
        }

        public void OnConnection(object Application, Extensibility.ext_ConnectMode ConnectMode, object AddInInst, ref Array custom)
        {
            Instance = this;
            WordApp = Application as Word.Application;
            try
            {
                if (AddInInst != null)
                {
                    try
                    {
                        Office.COMAddIn comAddIn = AddInInst as Office.COMAddIn;
                        if (comAddIn != null)
                        {
                            comAddIn.Object = this;
                        }
                        else
                        {
                            AddInInst.GetType().InvokeMember(azm.ben.a(), System.Reflection.BindingFlags.SetProperty | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null, AddInInst, new object[1]
                            {
                        this
                            });
                        }
                    }
                    catch
                    {
                        try
                        {
                            AddInInst.GetType().InvokeMember(azm.ben.a(), System.Reflection.BindingFlags.SetProperty, null, AddInInst, new object[1]
                            {
                        this
                            });
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }
            HookDocumentEvents();
        }

        public void EnsureShortcutsActive()
        {
            if (isEnsuringShortcuts)
            {
                return;
            }
            try
            {
                isEnsuringShortcuts = true;
                if (WordApp == null)
                {
                    return;
                }
                try
                {
                    if (!WordApp.Visible)
                    {
                        return;
                    }
                }
                catch
                {
                }
                LoadTemplateAddIn();
                try
                {
                    WordApp.Run(azm.ben.B());
                }
                catch
                {
                }
                try
                {
                    foreach (Word.Template template in WordApp.Templates)
                    {
                        if (template.Name.IndexOf(azm.ben.b(), StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            template.Saved = true;
                        }
                    }
                }
                catch
                {
                }
            }
            catch
            {
            }
            finally
            {
                isEnsuringShortcuts = false;
            }
        }

        private void HookDocumentEvents()
        {
            if (isStarted || WordApp == null)
            {
                return;
            }
            isStarted = true;
            try
            {
                WordApp.DocumentOpen += OnDocumentOpen;
                WordApp.NewDocument += OnNewDocument;
                documentBeforeCloseHandler = OnDocumentBeforeClose;
                WordApp.DocumentBeforeClose += documentBeforeCloseHandler;
            }
            catch
            {
            }
        }

        private void LoadTemplateAddIn()
        {
            try
            {
                foreach (Word.Template template in WordApp.Templates)
                {
                    if (template.Name.IndexOf(azm.ben.b(), StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        return;
                    }
                }
                string path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(TaskPaneAddin).Assembly.Location), azm.ben.b());
                if (System.IO.File.Exists(path))
                {
                    WordApp.AddIns.Add(path, true);
                }
            }
            catch
            {
            }
        }

        private static Word.ApplicationEvents4_DocumentBeforeCloseEventHandler documentBeforeCloseHandler;
        
        private static TaskPaneAddin instance;

        private Microsoft.Office.Core.CustomTaskPane customTaskPane;
    }
}
