using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MoveGraphLibrary;
using Xunit;
using static GeometricOptics.Tests.WindowReach;

namespace GeometricOptics.Tests
{
    public class GlassPlateTests
    {
        // a ray falling steeply on the narrow top side is trapped by total reflection and leaves by the bottom side:
        // one row per boundary point (angles from the normal, degrees)
        [Fact]
        public void RayOnTheNarrowSideIsTotallyReflectedInside ()
        {
            using (Form_GlassPlate form = Open<Form_GlassPlate> ())
            {
                Flashlight light = Field<Flashlight> (form, "flash_light");
                light.RaySource = new PointF (310, 88);
                light.Angle_Degree = -60;
                // Setting the flashlight's properties alone traces nothing; the form's own check
                // must run.
                Call (form, "CheckProposedConfiguration");      // as the flashlight's menu commands do
                // Three strings per boundary point: the point, then the angles on either side. sin
                // 30 * 1.0003 / 1.5 gives 19.48, and 90 - 19.48 = 70.52 on the side faces, beyond
                // the critical angle of about 41.8, so the ray is reflected there.
                Assert.Equal (new [] { "(340, 140)", "30.00", "19.48",
                                       "(360, 196)", "70.52", "70.52",
                                       "(320, 310)", "70.52", "70.52",
                                       "(360, 423)", "70.52", "70.52",
                                       "(354, 440)", "19.48", "30.00" }, Field<List<string>> (form, "strWay"));
                Assert.Equal (7, Field<List<PointF>> (form, "ptsRay").Count);
            }
        }

        // a placement where the flashlight and the plate overlap is undone on release; any other one is kept,
        // however far the plate jumps in one step
        [Fact]
        public void OverlappingPlacementIsUndone ()
        {
            using (Form_GlassPlate form = Open<Form_GlassPlate> ())
            {
                Flashlight light = Field<Flashlight> (form, "flash_light");
                GlassPlate_Vertical glass = Field<GlassPlate_Vertical> (form, "glass");
                // 50 behind the source, so the press takes the flashlight, not its source point.
                PointF ptHandle = Auxi_Geometry.PointToPoint (light.RaySource, light.Angle + Math.PI, 50);
                Drag (form, ptHandle, new PointF (ptHandle.X + 150, ptHandle.Y));
                // Moved 150 right from (40, 340) and kept, since it meets no glass.
                Assert.Equal (new PointF (190, 340), light.RaySource);
                // A single step of 300 right and 140 up; the plate must be kept there.
                Drag (form, new PointF (340, 300), new PointF (640, 160));
                Assert.Equal (new PointF (620, 0), glass.Location);
                // This placement overlaps the flashlight, so the plate must stay at (620, 0).
                Drag (form, new PointF (640, 160), new PointF (170, 360));   // onto the flashlight
                Assert.Equal (new PointF (620, 0), glass.Location);
            }
        }

        // the flashlight's menu ticks Horizontal or Vertical after either command, and neither for a slanted one
        [Fact]
        public void FlashlightMenuTicksItsDirection ()
        {
            using (Form_GlassPlate form = Open<Form_GlassPlate> ())
            {
                ContextMenuStrip menu = Field<ContextMenuStrip> (form, "menuOnFlashlight");
                Func<string> ticked = () => {
                    // The Opening handler sets the ticks, so it runs before Checked is read.
                    Call (form, "Opening_menuOnFlashlight", menu, new CancelEventArgs ());
                    return (string.Concat (new [] { "miHor_Flashlight", "miVer_Flashlight" }.Where (name => ((ToolStripMenuItem) menu.Items [name]).Checked)));
                };
                // The default flashlight is slanted: neither item is ticked.
                Assert.Equal ("", ticked ());
                Click (form, "Click_miVer_Flashlight");
                Assert.Equal ("miVer_Flashlight", ticked ());
                Click (form, "Click_miHor_Flashlight");
                Assert.Equal ("miHor_Flashlight", ticked ());
            }
        }
    }
}
