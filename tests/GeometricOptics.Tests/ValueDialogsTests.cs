using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using MoveGraphLibrary;
using Xunit;
using static GeometricOptics.Tests.WindowReach;

namespace GeometricOptics.Tests
{
    // The dialogs that take a new value: Enter with a good value closes them with OK and NewValue; a value out of
    // range or not a number is refused with a message box and the dialog stays; their layout is kept for the next time
    public class ValueDialogsTests
    {
        // the caption of the message box that the action showed (closed at once by a timer), or null if none
        static string MessageShown (Form form, Action action)
        {
            string caption = null;
            // A Windows Forms timer ticks on the UI thread while the message box's own loop runs,
            // so it can close the box. Without it, the action would block the test.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                foreach (Form frm in Application.OpenForms)
                    if (frm != form && frm.Modal) { caption = frm.Text; frm.Close (); timer.Stop (); break; }
            };
            timer.Start ();
            action ();
            // Stops the timer also when no box appeared.
            timer.Stop ();
            return (caption);
        }
        // types the text into the dialog's text box and presses Enter there
        static string Enter (Form form, string text)
        {
            // Form_Set_Value names its text box and handler differently from the other two
            // dialogs.
            TextBox textbox = Field<TextBox> (form, form is Form_Set_Value ? "textboxValue" : "textboxNewValue");
            textbox.Text = text;
            string handler = form is Form_Set_Value ? "KeyPress_textboxValue" : "KeyPress_textboxNewValue";
            // '\r' is the Enter key.
            return (MessageShown (form, () => Call (form, handler, textbox, new KeyPressEventArgs ('\r'))));
        }

        /// <summary>
        /// Out of range: 200 is past 180, 950 past 900, and 49.9 below 50. "1e4" shows that
        /// exponent notation is read.
        /// </summary>
        [Theory]
        [InlineData (0, "200", "-45.5", -45.5)]
        [InlineData (1, "950", "100", 100.0)]
        [InlineData (2, "49.9", "1e4", 1e4)]
        public void WrongValuesAreRefusedAGoodOneCloses (int iDialog, string outOfRange, string good, double expected)
        {
            Func<Form> [] dialogs = {
                () => new Form_Set_Value ("Set angle (degrees)", 10, -180, 180, "F3", "From [-180, 180] range", Point.Empty),
                () => new Form_NewValue_FromRange (400, "Set radius", 100, 900, "F2", Point.Empty),
                () => new Form_NewValue_NotLessThan (300, "Set diameter", 50, "F2", Point.Empty) };
            using (Form form = dialogs [iDialog] ())
            {
                form.Show ();
                Assert.Equal ("Wrong value", Enter (form, outOfRange));
                // For a value that is not a number, the caption is "New value".
                Assert.Equal ("New value", Enter (form, "abc"));          // the message names the value that is not a number
                // A refused value leaves the result None, so the dialog stays.
                Assert.Equal (DialogResult.None, form.DialogResult);
                Assert.Null (Enter (form, good));
                Assert.Equal (DialogResult.OK, form.DialogResult);
                Assert.Equal (expected, (double) Prop (form, "NewValue"));
            }
        }

        [Fact]
        public void SetPosition_OkRefusesAPointOutsideTheRangesAndTakesOneInside ()
        {
            // X may be from 30 to 800 and Y from 30 to 600.
            using (Form_Set_Position form = new Form_Set_Position (new PointF (200, 150), "Set position", 30, 800, 30, 600, "F2", Point.Empty))
            {
                form.Show ();
                Point ptOK = Point.Round (Auxi_Geometry.Middle (Field<Button_Text> (form, "btnOK").RectAround));
                Action clickOK = () => Click (form, ptOK);
                // 700 is above the Y limit of 600.
                Field<TextBox> (form, "textboxY").Text = "700";
                Assert.Equal ("Wrong Y value", MessageShown (form, clickOK));
                Assert.Equal (DialogResult.None, form.DialogResult);
                Field<TextBox> (form, "textboxY").Text = "45.5";
                Assert.Null (MessageShown (form, clickOK));
                Assert.Equal (DialogResult.OK, form.DialogResult);
                Assert.Equal (new PointF (200, 45.5f), form.NewValue);
            }
        }

        // the text box dragged by its frame takes its comment along; the comment is dragged on its own; both are where
        // they were left when the dialog opens again (it saves and restores under the same key)
        [Theory]
        [InlineData ("Form_NewValue_FromRange")]
        [InlineData ("Form_NewValue_NotLessThan")]
        public void TheMovedTextBoxAndCommentAreKept (string name)
        {
            Func<Form> create = () => name == "Form_NewValue_FromRange"
                                      ? (Form) new Form_NewValue_FromRange (400, "Set radius", 100, 900, "F2", Point.Empty)
                                      : new Form_NewValue_NotLessThan (300, "Set diameter", 50, "F2", Point.Empty);
            // Clears any saved layout, so the first opening starts from the dialog's own layout.
            Registry.CurrentUser.DeleteSubKeyTree (Form_Main.strRegKey + name, false);
            Point ptBox;
            PointF ptComment;
            using (Form form = create ())
            {
                form.Show ();
                Control_FreeComment cc = Field<Control_FreeComment> (form, "ccNewValue");
                Point ptBox0 = cc.Control.Location;
                PointF ptComment0 = cc.Comment.Location;
                // 2 left of the text box: on its frame, not in the control.
                Point ptFrame = new Point (ptBox0.X - 2, ptBox0.Y + 5);
                Drag (form, ptFrame, ptFrame + new Size (30, 40));
                Assert.Equal (ptBox0 + new Size (30, 40), cc.Control.Location);
                Assert.Equal (new PointF (ptComment0.X + 30, ptComment0.Y + 40), cc.Comment.Location);
                Point ptCmnt = Point.Round (cc.Comment.Location);
                // The comment moved alone leaves the box where it was.
                Drag (form, ptCmnt, ptCmnt + new Size (10, 50));
                Assert.Equal (ptBox0 + new Size (30, 40), cc.Control.Location);
                ptBox = cc.Control.Location;
                ptComment = cc.Comment.Location;
                // Closing saves the layout that the second dialog restores.
                form.Close ();
            }
            using (Form form = create ())
            {
                form.Show ();
                Control_FreeComment cc = Field<Control_FreeComment> (form, "ccNewValue");
                Assert.Equal (ptBox, cc.Control.Location);
                Assert.Equal (ptComment, cc.Comment.Location);
            }
        }

        // the text box's own menu closes the information's tuning window, as any other menu of the dialog does
        [Fact]
        public void FromRange_TextBoxMenuClosesTheTuningWindow ()
        {
            using (Form form = new Form_NewValue_FromRange (400, "Set radius", 100, 900, "F2", Point.Empty))
            {
                form.Show ();
                Field<ToolStripMenuItem> (form, "miModify_Info").PerformClick ();
                // The only owned form is the tuning window.
                Assert.Single (form.OwnedForms);
                ContextMenuStrip menu = Field<ContextMenuStrip> (form, "menuOnControl");
                menu.Show (form, Point.Empty);
                menu.Close ();
                Assert.Empty (form.OwnedForms);
            }
        }
    }
}
