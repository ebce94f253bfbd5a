// Part of the stand-in for MoveGraphLibrary (the library can't be had): the small non-modal window that the
// screen elements' ParametersDialog opens, one button for each font and colour of the element.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MoveGraphLibrary
{
    internal class Form_ElementTuning : Form
    {
        object element;
        EventHandler onChange;
        FlowLayoutPanel panel = new FlowLayoutPanel ();

        public Form_ElementTuning (Form owner, object elem, EventHandler changed, Point ptScreen, string title)
        {
            element = elem;
            onChange = changed;
            Owner = owner;
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.Manual;
            Location = ptScreen;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            panel.FlowDirection = FlowDirection.TopDown;
            panel.AutoSize = true;
            Controls.Add (panel);
        }

        // closes an element's tuning window, if it is open
        public static void Close (ref Form_ElementTuning form)
        {
            if (form != null && !form.IsDisposed) form.Close ();
            form = null;
        }

        Button AddButton (string text, EventHandler click)
        {
            Button btn = new Button ();
            btn.Text = text;
            btn.AutoSize = true;
            btn.Click += click;
            panel.Controls.Add (btn);
            return (btn);
        }
        public void AddFont (string name, Func<Font> get, Action<Font> set)
        {
            AddButton (name + " font...", delegate
            {
                FontDialog dlg = new FontDialog ();
                dlg.Font = get ();
                if (dlg.ShowDialog () == DialogResult.OK) { set (dlg.Font); onChange?.Invoke (element, EventArgs.Empty); }
            });
        }
        public void AddColor (string name, Func<Color> get, Action<Color> set)
        {
            AddButton (name + " color...", delegate
            {
                ColorDialog dlg = new ColorDialog ();
                dlg.Color = get ();
                if (dlg.ShowDialog () == DialogResult.OK) { set (dlg.Color); onChange?.Invoke (element, EventArgs.Empty); }
            });
        }
    }
}
