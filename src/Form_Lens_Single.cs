/*
 * Base window that shows one lens and lets the mouse drag, reshape and turn it; subclasses supply
 * the lens and its actions through the abstract members. On load, the window size and lens come
 * from the registry, or DefaultView builds them, and then the lens is registered with the mover.
 * Mouse down catches through the mover and lets the lens note the press, and mouse move drags. A
 * short right click on the lens sets the context menu, whose change handler shows it. Closing
 * shuts the tuning form and saves size and lens under a key named after the concrete window type.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.Win32;

using MoveGraphLibrary;

namespace GeometricOptics
{
    // A lens alone in its window: moved, reshaped and turned by the mouse, tuned through its menu;
    // the lens and the window's size are kept in the registry under the window's name
    public abstract class Form_Lens_Single : Form
    {
        private const string nameMain = "MainParams";
        /// <summary>
        /// RestoreFromRegistry accepts only this exact version.
        /// </summary>
        private int m_version = 801;

        protected Mover mover;
        private Point ptMouse_Down, ptMouse_Up;
        /// <summary>
        /// False while OnLoad runs its first RenewMover, so that call does not request a repaint.
        /// </summary>
        private bool bAfterInit = false;

        private IContainer components = null;
        private ContextMenuStrip menuOnLens;
        private ToolStripMenuItem miLens_Modify;

        protected Form_Lens_Single (string title)
        {
            InitializeComponent ();
            Text = title;
            mover = new Mover (this);
        }

        /// <summary>
        /// DefaultView or LensFromRegistry must have set this before RenewMover reads it.
        /// </summary>
        protected abstract GraphicalObject Lens { get; }
        protected abstract void DefaultView ();
        protected abstract void DrawLens (Graphics grfx);
        protected abstract void PressLens (Point ptMouse, MouseButtons catcher, int iNode);
        protected abstract void LensParametersDialog (Point ptScreen);
        protected abstract void CloseLensTuningForm ();
        protected abstract void LensIntoRegistry (RegistryKey key);
        // false if no lens was saved
        protected abstract bool LensFromRegistry (RegistryKey key);

        private void OnLoad (object sender, EventArgs e)
        {
            if (!RestoreFromRegistry ()) DefaultView ();
            RenewMover ();
            bAfterInit = true;
        }

        private void OnFormClosing (object sender, FormClosingEventArgs e)
        {
            CloseLensTuningForm ();
            // The tuning form is closed before the lens is saved.
            SaveIntoRegistry ();
        }

        public void RenewMover ()
        {
            // Cleared first, so each call leaves the lens registered only once.
            mover.Clear ();
            Lens.IntoMover (mover, 0);
            if (bAfterInit) Invalidate ();
        }

        private void OnPaint (object sender, PaintEventArgs e)
        {
            DrawLens (e.Graphics);
        }

        private void OnMouseDown (object sender, MouseEventArgs e)
        {
            ptMouse_Down = e.Location;
            // The lens is told about the press only when the mover caught the lens itself, so the
            // lens can set up its drag limits or its rotation offset.
            if (mover.Catch (e.Location, e.Button) && mover.CaughtSource == Lens)
                PressLens (e.Location, e.Button, mover.CaughtNode);
            // Reset on every press, so that assigning the menu on release is a real change and
            // raises ContextMenuStripChanged again.
            ContextMenuStrip = null;
        }

        private void OnMouseUp (object sender, MouseEventArgs e)
        {
            ptMouse_Up = e.Location;
            int iObject, iNode;
            // The menu appears only for a right-button release on the lens within 3 px of the
            // press. Down at (100,100) and up at (102,102) is 2.8 px apart, so it counts.
            if (mover.Release (out iObject, out iNode) && mover.ReleasedSource == Lens &&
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
                CloseLensTuningForm ();
                // Shown at the press point in screen coordinates, with any open tuning form closed
                // first.
                ContextMenuStrip.Show (PointToScreen (ptMouse_Down));
            }
        }

        private void Click_miModify_Lens (object sender, EventArgs e)
        {
            // The dialog opens near where the click ended.
            LensParametersDialog (PointToScreen (ptMouse_Up));
        }

        /// <summary>
        /// Passed to the lens dialog as its change handler, so each change repaints the window.
        /// </summary>
        protected void ParamsChanged (object sender, EventArgs ea)
        {
            Invalidate ();
        }

        private void SaveIntoRegistry ()
        {
            RegistryKey key = null;
            try
            {
                // The key path is the shared prefix plus Name, which is the concrete type's name,
                // so each lens window keeps its own key.
                key = Registry.CurrentUser.CreateSubKey (Form_Main.strRegKey + Name);
                if (key == null) return;
                // Three strings: version, client width and client height.
                key.SetValue (nameMain, new string [] { m_version.ToString (),
                              ClientSize.Width.ToString (), ClientSize.Height.ToString () }, RegistryValueKind.MultiString);
                LensIntoRegistry (key);
            }
            catch { }
            finally
            {
                // Runs after the early return and after a swallowed exception too.
                if (key != null) key.Close ();
            }
        }

        private bool RestoreFromRegistry ()
        {
            RegistryKey key = null;
            try
            {
                key = Registry.CurrentUser.OpenSubKey (Form_Main.strRegKey + Name);
                if (key == null) return (false);
                string [] strs = (string []) key.GetValue (nameMain);
                // A missing, wrong-length or other-version record returns false, and the caller
                // then builds the default view.
                if (strs == null || strs.Length != 3 || Convert.ToInt32 (strs [0]) != m_version) return (false);
                // ClientSize is applied before the lens is read, so a failed lens read still
                // leaves the restored size.
                ClientSize = Auxi_Convert.ToSize (strs, 1);
                return (LensFromRegistry (key));
            }
            catch { return (false); }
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
            // Form_Lens_Single
            // 
            this.ClientSize = new Size (800, 600);
            // Double buffering keeps the frequent Invalidate calls during drags from flickering.
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            // Name comes from the runtime type, such as Form_Lens_ConvexMeniscus, and feeds the
            // registry key.
            this.Name = GetType ().Name;
            this.ShowIcon = false;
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
