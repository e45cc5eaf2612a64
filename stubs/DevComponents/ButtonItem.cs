// Plain stand-in for the commercial DotNetBar ribbon button, which cannot be had here: the members
// that TorsaLin.ReportManager.BuildButtonItems fills (name, text, image, click, sub-items).
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DevComponents.DotNetBar
{
    public class ButtonItem
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public Image Image { get; set; }
        public List<ButtonItem> SubItems { get; } = new List<ButtonItem>();
        public event EventHandler Click;

    }
}
