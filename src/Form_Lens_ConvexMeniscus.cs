using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.Win32;

using MoveGraphLibrary;

namespace GeometricOptics
{
    // The convex meniscus lens alone: moved, reshaped and turned by the mouse, tuned through its menu
    public class Form_Lens_ConvexMeniscus : Form
    {
        private const string strAddRegKey = "Form_Lens_ConvexMeniscus";
        private const string nameMain = "MainParams";
        private int m_version = 801;

        private Mover mover;
        private Point ptMouse_Down, ptMouse_Up;
        private Lens_ConvexMeniscus m_lens;
        private bool bAfterInit = false, bRestored = false;

        private IContainer components = null;
        private ContextMenuStrip menuOnLens;
        private ToolStripMenuItem miLens_Modify;

        public Form_Lens_ConvexMeniscus ()
        {
            InitializeComponent ();
            mover = new Mover (this);
        }

        private void OnLoad (object sender, EventArgs e)
        {
            RestoreFromRegistry ();
            if (!bRestored) DefaultView ();
            RenewMover ();
            bAfterInit = true;
        }

        private void OnFormClosing (object sender, FormClosingEventArgs e)
        {
            m_lens.CloseTuningForm ();
            SaveIntoRegistry ();
        }

        private void DefaultView ()
        {
            m_lens = new Lens_ConvexMeniscus (this, mover, new PointF (380, 300), 600, 300, 400, 0, Color.LightBlue);
            m_lens.ShowNames_All = true;
            m_lens.ShowMarks_All = true;
            m_lens.ShowAxis = true;
            m_lens.Font_PointNames = Font;
        }

        public void RenewMover ()
        {
            mover.Clear ();
            m_lens.IntoMover (mover, 0);
            if (bAfterInit) Invalidate ();
        }

        private void OnPaint (object sender, PaintEventArgs e)
        {
            m_lens.Draw (e.Graphics);
        }

        private void OnMouseDown (object sender, MouseEventArgs e)
        {
            ptMouse_Down = e.Location;
            if (mover.Catch (e.Location, e.Button) && mover.CaughtSource is Lens_ConvexMeniscus)
                m_lens.Press (e.Location, e.Button, mover.CaughtNode);
            ContextMenuStrip = null;
        }

        private void OnMouseUp (object sender, MouseEventArgs e)
        {
            ptMouse_Up = e.Location;
            int iObject, iNode;
            if (mover.Release (out iObject, out iNode) && mover.ReleasedSource is Lens_ConvexMeniscus &&
                e.Button == MouseButtons.Right && Auxi_Geometry.Distance (ptMouse_Down, ptMouse_Up) <= 3)
                ContextMenuStrip = menuOnLens;
        }

        private void OnMouseMove (object sender, MouseEventArgs e)
        {
            if (mover.Move (e.Location)) Invalidate ();
        }

        private void OnContextMenuChanged (object sender, EventArgs e)
        {
            if (ContextMenuStrip != null)
            {
                m_lens.CloseTuningForm ();
                ContextMenuStrip.Show (PointToScreen (ptMouse_Down));
            }
        }

        private void Click_miModify_Lens (object sender, EventArgs e)
        {
            m_lens.ParametersDialog (this, new EventHandler (ParamsChanged), PointToScreen (ptMouse_Up));
        }

        private void ParamsChanged (object sender, EventArgs ea)
        {
            Invalidate ();
        }

        private void SaveIntoRegistry ()
        {
            RegistryKey key = null;
            try
            {
                key = Registry.CurrentUser.CreateSubKey (Form_Main.strRegKey + strAddRegKey);
                if (key == null) return;
                key.SetValue (nameMain, new string [] { m_version.ToString (),
                              ClientSize.Width.ToString (), ClientSize.Height.ToString () }, RegistryValueKind.MultiString);
                m_lens.IntoRegistry (key, "0");
            }
            catch { }
            finally
            {
                if (key != null) key.Close ();
            }
        }

        private void RestoreFromRegistry ()
        {
            RegistryKey key = null;
            try
            {
                key = Registry.CurrentUser.OpenSubKey (Form_Main.strRegKey + strAddRegKey);
                if (key == null) return;
                string [] strs = (string []) key.GetValue (nameMain);
                if (strs == null || strs.Length != 3 || Convert.ToInt32 (strs [0]) != m_version) return;
                ClientSize = Auxi_Convert.ToSize (strs, 1);
                m_lens = Lens_ConvexMeniscus.FromRegistry (this, mover, key, "0");
                bRestored = m_lens != null;
            }
            catch { }
            finally
            {
                if (key != null) key.Close ();
            }
        }

        protected override void Dispose (bool disposing)
        {
            if (disposing && (components != null)) components.Dispose ();
            base.Dispose (disposing);
        }

        private void InitializeComponent ()
        {
            this.components = new Container ();
            this.menuOnLens = new ContextMenuStrip (this.components);
            this.miLens_Modify = new ToolStripMenuItem ();
            this.menuOnLens.SuspendLayout ();
            this.SuspendLayout ();
            // 
            // menuOnLens
            // 
            this.menuOnLens.Items.AddRange (new ToolStripItem [] { this.miLens_Modify });
            this.menuOnLens.Name = "menuOnLens";
            this.menuOnLens.ShowImageMargin = false;
            // 
            // miLens_Modify
            // 
            this.miLens_Modify.Name = "miLens_Modify";
            this.miLens_Modify.Text = "Modify...";
            this.miLens_Modify.Click += new EventHandler (this.Click_miModify_Lens);
            // 
            // Form_Lens_ConvexMeniscus
            // 
            this.ClientSize = new Size (800, 600);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_Lens_ConvexMeniscus";
            this.ShowIcon = false;
            this.Text = "Convex meniscus lens";
            this.Load += new EventHandler (this.OnLoad);
            this.MouseUp += new MouseEventHandler (this.OnMouseUp);
            this.Paint += new PaintEventHandler (this.OnPaint);
            this.ContextMenuStripChanged += new EventHandler (this.OnContextMenuChanged);
            this.MouseDown += new MouseEventHandler (this.OnMouseDown);
            this.FormClosing += new FormClosingEventHandler (this.OnFormClosing);
            this.MouseMove += new MouseEventHandler (this.OnMouseMove);
            this.menuOnLens.ResumeLayout (false);
            this.ResumeLayout (false);
        }
    }
}
