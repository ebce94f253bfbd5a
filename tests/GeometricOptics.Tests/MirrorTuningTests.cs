using System;
using System.Drawing;
using System.Windows.Forms;
using GeometricOptics;
using MoveGraphLibrary;
using Xunit;

namespace GeometricOptics.Tests
{
    public class MirrorTuningTests
    {
        [Theory]
        [InlineData (typeof (Form_Mirror_Concave))]
        [InlineData (typeof (Form_Mirror_Convex_Image))]
        public void TuningFormsSagittaCheckBoxLeavesPointMToTheRadius (Type type)
        {
            using (Form form = MirrorWindow.Open (type))
            {
                object mirror = MirrorWindow.Field (form, "mirror");
                MirrorWindow.Menu (form, "Click_miModify_Mirror");
                Form tuning = (Form) MirrorWindow.Prop (mirror, "TuningForm");
                CheckBox_GR chbox = (CheckBox_GR) MirrorWindow.Field (tuning, "chbox_SDC");
                PointF ptBox = new PointF (chbox.Left + 5, chbox.Top + chbox.Height / 2);
                MirrorWindow.Drag (tuning, ptBox, ptBox);
                Assert.False ((bool) MirrorWindow.Prop (mirror, "SagittaDirectChange"));
                // point M no longer changes the sagitta: pressing there takes the axis strip, which changes the radius
                Mover mover = (Mover) MirrorWindow.Field (form, "mover");
                Assert.True (mover.Catch (Point.Round ((PointF) MirrorWindow.Prop (mirror, "Point_M")), MouseButtons.Left));
                Assert.Equal (3, mover.CaughtNode);
                tuning.Close ();
            }
        }
    }
}
