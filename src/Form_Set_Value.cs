/*
 * Shows a small form where the user types a number; pressing Enter accepts it only when it parses
 * and lies within the given range, and the result is read back through NewValue. The text box and
 * its attached comment are wrapped in a Control_FreeComment that is registered with a Mover, so
 * both can be dragged, and right-clicks choose which context menu appears for fonts, comment color
 * or a reset of the layout. Form size, font and the object's layout are written under the current
 * user's registry key on closing and read back on load, with DefaultView used when nothing usable
 * was stored. ccValue is created only in OnLoad, so every other handler relies on OnLoad having
 * run first.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;
using MoveGraphLibrary;

namespace GeometricOptics
{
    public partial class Form_Set_Value : Form
    {
        private const string strAddRegKey = "Form_Set_Value";
        private const string nameMain = "Main";
        /// <summary>
        /// Stored as the first registry string; saved data is restored only when it equals this
        /// number, so changing it discards every earlier saved view.
        /// </summary>
        private int m_version = 802;

        /// <summary>
        /// Only stores the arguments; ccValue is built later in OnLoad, by either
        /// RestoreFromRegistry or DefaultView.
        /// </summary>
        public Form_Set_Value(string strTitle, double curValue, double minAllowed, double maxAllowed, string str_format, string str_comment, Point ptMouseScreen)
        {
            InitializeComponent();

            // Initiate mover of graphics
            mover = new Mover(this);

            this.Text = strTitle;
            fNew = curValue;
            minValue = minAllowed;
            maxValue = maxAllowed;

            strFormat = str_format;
            strCmnt = str_comment;

            ptMouseInit = ptMouseScreen;

            // Для дальнейшего чтения из реестра
            fntSelected = this.Font;
        }

        private void OnLoad(object sender, EventArgs e)
        {
            RestoreFromRegistry();

            // If restoring fails at any point, the layout is built from scratch, so ccValue is
            // never left null before UpdateTexts and RenewMover use it.
            if (!bRestored)
            {
                DefaultView();
            }

            UpdateTexts();
            RenewMover();

            // Set after the first RenewMover, so the initial fill does not call Invalidate before
            // the form is shown.
            bAfterInit = true;

            // Position the form
            Location = Auxi_Common.FormPosition(this, ptMouseInit,
                SystemInformation.PrimaryMonitorSize.Width * 3 / 4,
                SystemInformation.PrimaryMonitorSize.Height * 3 / 4, 0);
        }

        // Set texts when they have been changed or set
        private void UpdateTexts()
        {
            // The value is shown with the caller's format string; for example, 2.5 with "F3"
            // appears as "2.500".
            ccValue.Control.Text = fNew.ToString(strFormat);
            (ccValue.Comment as Comment_Adh).Text = strCmnt;
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            SaveIntoRegistry();
        }

        private void DefaultView()
        {
            // The same margin places the text box and pads the client area around the object's
            // bounds; for example, RectAround ending at 200 by 60 gives a client size of 220 by
            // 80.
            int shift = 20;

            // Position controls
            textboxValue.Location = new Point(shift, shift);

            // Create the object
            ccValue = new Control_FreeComment(this, mover, textboxValue, Side.Right, SideAlignment.Right,
                4F, strCmnt, fntSelected);
            ccValue.Control.Text = fNew.ToString(strFormat);

            // Set the necessary size of the form
            ClientSize = Size.Round(new SizeF(ccValue.RectAround.Right + shift,
                ccValue.RectAround.Bottom + shift));
        }

        // Fill the mover of graphical objects and refresh the view
        private void RenewMover()
        {
            // Clearing before refilling keeps only the current ccValue in the mover, which matters
            // after DefaultView replaces the object or after a font change alters its size.
            mover.Clear();
            ccValue.IntoMover(mover, 0);

            if (bAfterInit)
            {
                Invalidate();
            }
        }

        // Public property for the new value
        public double NewValue
        {
            get { return fNew; }
        }


        #region MOUSE DRAG I

        private void OnPaint(object sender, PaintEventArgs e)
        {
            ccValue.Draw(e.Graphics);
        }

        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            // Save the point of mouse down
            ptMouse_Down = e.Location;

            // Search if the object is grabbed by mouse
            if (mover.Catch(e.Location, e.Button))
            {
                // The caught node index is passed on so the object knows which of its parts the
                // mouse grabbed.
                GraphicalObject caught = mover.CaughtSource;
                int idx = mover.CaughtNode;

                if (caught is Control_FreeComment)
                {
                    ccValue.Press(e.Location, e.Button, idx);
                }
                else if (caught is Comment_ToRectangle)
                {
                    cmntPressed = caught as Comment_ToRectangle;
                    cmntPressed.Press(e.Location, e.Button, idx);
                }
            }

            // Clearing the menu on every press makes the next assignment on mouse up a real
            // change, so OnContextMenuChanged fires and shows it even when the same menu is chosen
            // twice in a row.
            ContextMenuStrip = null;    // Set it only from mouse up method
        }

        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            ptMouse_Up = e.Location;
            // Press-to-release distance separates a click from a drag; at most 3 pixels counts as
            // a click.
            double distance = Auxi_Geometry.Distance(ptMouse_Down, ptMouse_Up);

            // Release succeeds only if something was caught in OnMouseDown; otherwise the click
            // fell on an empty area.
            if (mover.Release(out int idx, out int iNode))
            {
                GraphicalObject released = mover.ReleasedSource;

                if (e.Button == MouseButtons.Left)
                {
                    // A left release just ends the drag, and no menu is set.
                    return;
                }

                // Right Button was clicked and mouse didn't move
                if (e.Button == MouseButtons.Right && distance <= 3)
                {
                    // Only the comment gets a menu here; the text box already carries
                    // menuOnControl through its own ContextMenuStrip.
                    if (released is Comment_ToRectangle)
                    {
                        ContextMenuStrip = menuOnComment;
                    }
                }
            }
            else if (e.Button == MouseButtons.Right && distance <= 3)
            {
                ContextMenuStrip = menuOnEmpty;
            }
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (mover.Move(e.Location))
            {
                if (mover.CaughtSource is Control_FreeComment)
                {
                    // Update processes pending paint at once, so the moving text box is redrawn
                    // during the drag rather than later.
                    Update();    // Update the text box that is on movement
                }

                Invalidate();
            }
        }

        // Display context menu according to changes
        private void OnContextMenuChanged(object sender, EventArgs e)
        {
            if (ContextMenuStrip != null)
            {
                // Setting the property to null also raises this event, which is why null is
                // skipped; the menu opens at the press point converted to screen coordinates.
                ContextMenuStrip.Show(PointToScreen(ptMouse_Down));
            }
        }


        private void KeyPress_textboxValue(object sender, KeyPressEventArgs e)
        {
            TextBox text = (TextBox)sender;

            // Only Enter triggers validation; any other key is left to the text box, and a failed
            // parse leaves fNew unchanged.
            if (e.KeyChar == '\r' && Auxi_Convert.GetDouble(text.Text, "New value", out double value, true))
            {
                // Both bounds are inclusive; with a range of 0 to 10, 10 is accepted and 10.01 is
                // rejected.
                if (minValue <= value && value <= maxValue)
                {
                    fNew = value;
                    // When the form is shown with ShowDialog, setting DialogResult closes it,
                    // which also saves the view through OnFormClosing.
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    MessageBox.Show("Value must be inside the allowed range",
                        "Wrong value", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        #endregion


        #region I MOUSE

        // Set Font to Control
        private void Click_miFont_Control(object sender, EventArgs e)
        {
            FontDialog fd = new FontDialog();
            fd.Font = ccValue.ControlFont;

            if (fd.ShowDialog() == DialogResult.OK)
            {
                ccValue.ControlFont = fd.Font;
                Invalidate();
            }
        }

        // Set Font to Comment
        private void Click_miFont_Cmnt(object sender, EventArgs e)
        {
            FontDialog fd = new FontDialog();
            fd.Font = ccValue.CommentFont;

            if (fd.ShowDialog() == DialogResult.OK)
            {
                ccValue.CommentFont = fd.Font;
                // A new comment font changes the comment's size, so the mover is refilled to match
                // it, not just repainted as after a control font change.
                RenewMover();
            }
        }

        // Set Color to Comment
        private void Click_miColor_Cmnt(object sender, EventArgs e)
        {
            ColorDialog cd = new ColorDialog();
            cd.Color = ccValue.CommentColor;

            if (cd.ShowDialog() == DialogResult.OK)
            {
                ccValue.CommentColor = cd.Color;
                Invalidate();
            }
        }

        private void Click_miFont(object sender, EventArgs e)
        {
            FontDialog fd = new FontDialog();
            fd.Font = fntSelected;

            if (fd.ShowDialog() == DialogResult.OK)
            {
                // Kept separately because this font is saved in the registry strings and restored
                // into fntSelected.
                fntSelected = fd.Font;
                ccValue.Font = fntSelected;

                Invalidate();
            }
        }

        // Default view
        private void Click_miDefaultView(object sender, EventArgs e)
        {
            // Builds a new ccValue around the same text box; RenewMover then drops the old object
            // from the mover.
            DefaultView();
            UpdateTexts();
            RenewMover();
        }

        #endregion


        #region MEMORY

        private void SaveIntoRegistry()
        {
            // Built the same way as in RestoreFromRegistry, so both methods use the same key.
            string strAddKey = Auxi_DLL_Internal.PathDefinedByExecutable() + strAddRegKey;

            RegistryKey rkSub = null;
            try
            {
                // The logical subdirectory
                rkSub = Registry.CurrentUser.CreateSubKey(strAddKey);
                if (rkSub != null)
                {
                    // Simple main parameters
                    rkSub.SetValue(nameMain, new string[] 
                    {
                        m_version.ToString(),
                        ClientSize.Width.ToString(),
                        ClientSize.Height.ToString(),
                        fntSelected.Name.ToString(),
                        fntSelected.SizeInPoints.ToString(),
                        ((int)fntSelected.Style).ToString(),
                    }, RegistryValueKind.MultiString);

                    // Control itself
                    ccValue.IntoRegistry(rkSub, "ccValue");
                }
            }
            catch
            {
            }
            finally
            {
                // Runs on success and after an exception, so the key is always closed.
                if (rkSub != null)
                {
                    rkSub.Close();
                    rkSub = null;
                }
            }
        }

        private void RestoreFromRegistry()
        {
            string strAddKey = Auxi_DLL_Internal.PathDefinedByExecutable() + strAddRegKey;

            RegistryKey rkSub = null;
            try
            {
                // The logical subdirectory
                rkSub = Registry.CurrentUser.OpenSubKey(strAddKey);
                if (rkSub != null)
                {
                    string[] strs = (string[])rkSub.GetValue(nameMain);
                    // A stored version that is not a number makes Convert.ToInt32 throw, which the
                    // catch absorbs, leaving bRestored false and the default view in use.
                    if ((strs != null) && (strs.Length == 6) && (Convert.ToInt32(strs[0]) == m_version))
                    {
                        ClientSize = Auxi_Convert.ToSize(strs, 1);
                        fntSelected = Auxi_Convert.ToFont(strs, 3);
                        // The existing designer text box is passed in, so the restored object
                        // wraps the same control that KeyPress_textboxValue handles.
                        ccValue = Control_FreeComment.FromRegistry(this, mover, rkSub, "ccValue", textboxValue);

                        if (((fntSelected == null) || (ccValue == null)))
                        {
                            // Returning from inside try still runs finally, which closes the key,
                            // and bRestored stays false.
                            return;
                        }

                        bRestored = true;
                    }

                    // Setting the key to null after closing it here keeps finally from closing it
                    // a second time.
                    rkSub.Close();
                    rkSub = null;
                }
            }
            catch
            {
            }
            finally
            {
                if (rkSub != null)
                {
                    rkSub.Close();
                    rkSub = null;
                }
            }
        }
        #endregion


        private Mover mover;
        /// <summary>
        /// ptMouse_Down serves both as the start for click distance and as the position where
        /// context menus open.
        /// </summary>
        private Point ptMouse_Down, ptMouse_Up;
        private Control_FreeComment ccValue;
        private Comment_ToRectangle cmntPressed;

        private Font fntSelected;
        private bool bAfterInit = false, bRestored = false;

        private double fNew, minValue, maxValue;
        private string strFormat, strCmnt;
        Point ptMouseInit = new Point();
    }
}
