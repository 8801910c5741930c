/*
 * Stand-in for the Office ribbon runtime (Microsoft.Office.Tools.Ribbon and
 * Microsoft.Office.Core.RibbonControlSize): a plain control tree with only the members the add-in
 * sets, plus what the host needs to raise Load and to click a control.
 */
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public enum RibbonControlSize { RibbonControlSizeRegular, RibbonControlSizeLarge }
}

namespace Microsoft.Office.Tools.Ribbon
{
    public class RibbonControlEventArgs : EventArgs { }
    public class RibbonUIEventArgs : EventArgs { }

    public class RibbonComponent
    {
        public string Name;
        public string Label;
        public string KeyTip;
        public void SuspendLayout() { }
        public void ResumeLayout(bool performLayout) { }
        public void PerformLayout() { }
    }

    public class OfficeRibbon : RibbonComponent
    {
        public string RibbonType;
        public List<RibbonTab> Tabs = new List<RibbonTab>();
        public event EventHandler<RibbonUIEventArgs> Load;
        protected virtual void Dispose(bool disposing) { }

        // Host side: Office raises Load once the ribbon UI is set up.
        public void OnLoad()
        {
            if (Load != null) { Load(this, new RibbonUIEventArgs()); }
        }
    }

    public class RibbonTab : RibbonComponent
    {
        public List<RibbonGroup> Groups = new List<RibbonGroup>();
    }

    public class RibbonGroup : RibbonComponent
    {
        public List<RibbonControl> Items = new List<RibbonControl>();
        public bool Visible = true;
    }

    public class RibbonControl : RibbonComponent
    {
        public bool Enabled = true;
        public bool Visible = true;
        public bool ShowImage;
        public string ScreenTip;
        public string SuperTip;
        public string Description;
        public string OfficeImageId;
        public string ImageName;
        public System.Drawing.Image Image;
        public Microsoft.Office.Core.RibbonControlSize ControlSize;
        public event EventHandler<RibbonControlEventArgs> Click;

        // Host side: a user's click on the control.
        public virtual void PerformClick()
        {
            if (Click != null) { Click(this, new RibbonControlEventArgs()); }
        }
    }

    public class RibbonButton : RibbonControl { }
    public class RibbonSeparator : RibbonControl { }

    public class RibbonMenu : RibbonControl
    {
        public bool Dynamic;
        public List<RibbonControl> Items = new List<RibbonControl>();
    }

    public class RibbonCheckBox : RibbonControl
    {
        public bool Checked;

        // As in Office, the box has flipped by the time its Click handlers run.
        public override void PerformClick()
        {
            Checked = !Checked;
            base.PerformClick();
        }
    }
}
