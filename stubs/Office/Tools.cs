// Stand-in for the VSTO runtime (Microsoft.Office.Tools, .Ribbon, .Excel): only the members that MiroLin and the
// stand-in Excel host call. The host creates the add-in, asks it for its ribbons, raises Load and clicks buttons.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Tools.Ribbon;

namespace Microsoft.Office.Tools
{
    /// <summary>Task panes of the add-in (none are shown by the stand-in).</summary>
    public class CustomTaskPaneCollection : List<object> { }

    /// <summary>Base of ThisAddIn: the host calls Start, which runs the add-in's start code and returns its ribbons.</summary>
    public abstract class AddInBase
    {
        private readonly global::Microsoft.Office.Interop.Excel.Application hostApplication;
        public event EventHandler Startup;
        public event EventHandler Shutdown;

        protected AddInBase(Microsoft.Office.Tools.Excel.ApplicationFactory factory, global::Microsoft.Office.Interop.Excel.Application application)
        {
            hostApplication = application;
        }

        protected global::Microsoft.Office.Interop.Excel.Application HostApplication { get { return hostApplication; } }

        protected virtual void Initialize() { }
        protected virtual void FinishInitialization() { }
        protected virtual IRibbonExtension[] CreateRibbonObjects() { return new IRibbonExtension[0]; }
        protected void OnStartup() { Startup?.Invoke(this, EventArgs.Empty); }

        /// <summary>What VSTO does when Excel loads the add-in.</summary>
        public IRibbonExtension[] Start()
        {
            Initialize();
            IRibbonExtension[] ribbons = CreateRibbonObjects();
            FinishInitialization();
            return ribbons;
        }
    }
}

namespace Microsoft.Office.Tools.Excel
{
    /// <summary>The factory VSTO hands to ThisAddIn.</summary>
    public class ApplicationFactory
    {
        private readonly RibbonFactory ribbonFactory = new RibbonFactory();
        public RibbonFactory GetRibbonFactory() { return ribbonFactory; }
    }
}

namespace Microsoft.Office.Tools.Ribbon
{
    public interface IRibbonExtension { }

    public class RibbonFactory
    {
        internal readonly List<RibbonBase> Ribbons = new List<RibbonBase>();
        public RibbonTab CreateRibbonTab() { return new RibbonTab(); }
        public RibbonGroup CreateRibbonGroup() { return new RibbonGroup(); }
        public RibbonButton CreateRibbonButton() { return new RibbonButton(); }
        public RibbonMenu CreateRibbonMenu() { return new RibbonMenu(); }
    }

    public delegate void RibbonUIEventHandler(object sender, RibbonUIEventArgs e);
    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);
    public class RibbonUIEventArgs : EventArgs { }
    public class RibbonControlEventArgs : EventArgs
    {
        public RibbonControlEventArgs(RibbonControl control) { Control = control; }
        public RibbonControl Control { get; private set; }
    }

    public abstract class RibbonComponent
    {
        public string Name { get; set; }
        public string Label { get; set; }
    }

    public class RibbonControl : RibbonComponent { }

    public class RibbonTab : RibbonComponent
    {
        public List<RibbonGroup> Groups { get; } = new List<RibbonGroup>();
    }

    public class RibbonGroup : RibbonControl
    {
        public List<RibbonControl> Items { get; } = new List<RibbonControl>();
    }

    public class RibbonMenu : RibbonControl
    {
        public List<RibbonControl> Items { get; } = new List<RibbonControl>();
    }

    public class RibbonButton : RibbonControl
    {
        public event RibbonControlEventHandler Click;
        /// <summary>What Excel does when the user clicks the button.</summary>
        public void PerformClick() { Click?.Invoke(this, new RibbonControlEventArgs(this)); }
    }

    public class RibbonBase : System.ComponentModel.Component, IRibbonExtension
    {
        public RibbonBase(RibbonFactory factory)
        {
            Factory = factory;
            factory.Ribbons.Add(this);
        }

        public RibbonFactory Factory { get; private set; }
        public string Name { get; set; }
        public List<RibbonTab> Tabs { get; } = new List<RibbonTab>();
        public event RibbonUIEventHandler Load;

        /// <summary>What Excel does when it shows the ribbon.</summary>
        public void PerformLoad() { Load?.Invoke(this, new RibbonUIEventArgs()); }

        /// <summary>Every control of the ribbon, menus opened, in order.</summary>
        public IEnumerable<RibbonControl> AllControls()
        {
            foreach (RibbonTab tab in Tabs)
                foreach (RibbonGroup group in tab.Groups)
                    foreach (RibbonControl c in Flatten(group.Items))
                        yield return c;
        }

        private static IEnumerable<RibbonControl> Flatten(IEnumerable<RibbonControl> items)
        {
            foreach (RibbonControl c in items)
            {
                yield return c;
                if (c is RibbonMenu menu)
                    foreach (RibbonControl sub in Flatten(menu.Items))
                        yield return sub;
            }
        }
    }

    public class RibbonCollectionBase
    {
        private readonly RibbonFactory factory;
        public RibbonCollectionBase(RibbonFactory factory) { this.factory = factory; }
        public T GetRibbon<T>() where T : RibbonBase { return factory.Ribbons.OfType<T>().FirstOrDefault(); }
    }
}
