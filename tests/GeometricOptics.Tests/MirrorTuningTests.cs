/*
 * For both the concave window and the convex image window, unchecking the tuning form's chbox_SDC
 * box turns SagittaDirectChange off. After that, a press at point M catches node 3. The mirror's
 * type differs between the two windows, so it is held as object and its members are read by name
 * through Prop.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MoveGraphLibrary;
using Xunit;
using static GeometricOptics.Tests.WindowReach;

namespace GeometricOptics.Tests
{
    public class MirrorTuningTests
    {
        [Theory]
        [InlineData (typeof (Form_Mirror_Concave))]
        [InlineData (typeof (Form_Mirror_Convex_Image))]
        public void TuningFormsSagittaCheckBoxLeavesPointMToTheRadius (Type type)
        {
            using (Form form = Open (type))
            {
                object mirror = Field<object> (form, "mirror");
                Click (form, "Click_miModify_Mirror");
                Form tuning = (Form) Prop (mirror, "TuningForm");
                CheckBox_GR chbox = Field<CheckBox_GR> (tuning, "chbox_SDC");
                PointF ptBox = new PointF (chbox.Left + 5, chbox.Top + chbox.Height / 2);
                // A drag that ends where it starts serves as a click 5 px inside the box's left
                // edge.
                Drag (tuning, ptBox, ptBox);
                Assert.False ((bool) Prop (mirror, "SagittaDirectChange"));
                // point M no longer changes the sagitta: pressing there takes the axis strip, which changes the radius
                Mover mover = Field<Mover> (form, "mover");
                Assert.True (mover.Catch (Point.Round ((PointF) Prop (mirror, "Point_M")), MouseButtons.Left));
                // Before the box is unchecked, point M itself would take the press.
                Assert.Equal (3, mover.CaughtNode);
                tuning.Close ();
            }
        }
    }
}
