// Stand-in for Office's interop (not the real interop; a plain in-memory Office for running the add-in here): ribbon, COM add-in, task panes.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    public enum MsoCTPDockPosition { msoCTPDockPositionRight = 2 }

    public enum MsoCTPDockPositionRestrict { msoCTPDockPositionRestrictNone = 0, msoCTPDockPositionRestrictNoChange = 1 }

    [ComImport, Guid("000C0396-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRibbonExtensibility
    {
        string GetCustomUI(string RibbonID);
    }

    [ComImport, Guid("000C0395-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRibbonControl
    {
        string Id { get; }
    }

    // The control a ribbon callback gets: the id of the button pressed.
    public class RibbonControl : IRibbonControl
    {
        public RibbonControl(string id)
        {
            Id = id;
        }

        public string Id { get; }
    }

    [ComImport, Guid("000C033A-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface COMAddIn
    {
        object Object { get; set; }
    }

    // The add-in as Office lists it; Object is what the add-in publishes for VBA to call.
    public class COMAddInClass : COMAddIn
    {
        public object Object { get; set; }
    }

    [ComImport, Guid("000C033E-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICustomTaskPaneConsumer
    {
        void CTPFactoryAvailable(ICTPFactory CTPFactoryInst);
    }

    [ComImport, Guid("000C033D-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICTPFactory
    {
        CustomTaskPane CreateCTP(string CTPAxID, string CTPTitle, [In, Optional] object CTPParentWindow);
    }

    // Makes the task pane's control from its ProgId: the class carrying that ProgIdAttribute among the loaded assemblies.
    // Where there is none, or making it fails (e.g. a WPF control under Mono), it fails as Office's does.
    public class CTPFactory : ICTPFactory
    {
        public CustomTaskPane CreateCTP(string CTPAxID, string CTPTitle, object CTPParentWindow = null)
        {
            Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types).FirstOrDefault(t => Carries(t, CTPAxID));
            object control;
            try
            {
                control = Activator.CreateInstance(type ?? throw new TypeLoadException("No class carries ProgId " + CTPAxID + "."));
            }
            catch (Exception ex)
            {
                throw new COMException("Unable to create specified ActiveX control (" + CTPAxID + "): " + (ex.InnerException ?? ex).Message, unchecked((int)0x80004005));
            }
            return new CustomTaskPaneClass(CTPTitle, control, CTPParentWindow is Missing ? null : CTPParentWindow);
        }

        // A type whose attributes can't be read here (one built on WPF, under Mono) carries no ProgId that can be made.
        static bool Carries(Type t, string progId)
        {
            try
            {
                return t.GetCustomAttributes(typeof(ProgIdAttribute), false).Cast<ProgIdAttribute>().Any(p => p.Value == progId);
            }
            catch (Exception)
            {
                return false;
            }
        }

        static Type[] Types(Assembly a)
        {
            try
            {
                return a.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null).ToArray();
            }
        }
    }

    [ComImport, Guid("000C033B-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface CustomTaskPane
    {
        object ContentControl { get; }
        object Window { get; }
        bool Visible { get; set; }
        int Width { get; set; }
        MsoCTPDockPosition DockPosition { get; set; }
        MsoCTPDockPositionRestrict DockPositionRestrict { get; set; }
    }

    // A task pane around its control: made hidden, docked right, as Office makes them.
    public class CustomTaskPaneClass : CustomTaskPane
    {
        internal CustomTaskPaneClass(string title, object control, object window)
        {
            Title = title;
            ContentControl = control;
            Window = window;
        }

        public string Title { get; }
        public object ContentControl { get; }
        public object Window { get; }
        public bool Visible { get; set; }
        public int Width { get; set; } = 200;
        public MsoCTPDockPosition DockPosition { get; set; } = MsoCTPDockPosition.msoCTPDockPositionRight;
        public MsoCTPDockPositionRestrict DockPositionRestrict { get; set; }
    }
}
