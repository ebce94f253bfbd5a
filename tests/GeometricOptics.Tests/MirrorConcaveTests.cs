/*
 * These tests check the concave mirror window through its form's mirror, flashlight and ray
 * points. The first test drags the flashlight so that its ray starts 40 above the axis. It then
 * checks that the ray meets the mirror on the circle of radius R about the centre. It also checks
 * that the reflected ray crosses the axis R / (2 cos θ) from the centre, where sin θ = h / R. The
 * second test turns the flashlight to face away and expects no ray points at all.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MoveGraphLibrary;
using Xunit;
using static GeometricOptics.Tests.WindowReach;

namespace GeometricOptics.Tests
{
    public class MirrorConcaveTests
    {
        [Fact]
        public void RayReflectsByTheNormalAndCrossesTheAxisBeyondF ()
        {
            using (Form_Mirror_Concave form = Open<Form_Mirror_Concave> ())
            {
                Mirror_Concave mirror = Field<Mirror_Concave> (form, "mirror");
                Flashlight flash = Field<Flashlight> (form, "flash_light");
                // The grabbed point is 30 behind the ray source, on the flashlight's body and
                // level with the source.
                PointF ptHandle = new PointF (flash.RaySource.X - 30, flash.RaySource.Y);
                Drag (form, ptHandle, new PointF (ptHandle.X, ptHandle.Y + 20));    // 40 above the axis
                List<PointF> ray = Field<List<PointF>> (form, "ptsRay");
                // In the ray list, point 0 is the source, point 1 is where the ray meets the
                // mirror and point 2 is the end of the reflected ray.
                PointF ptC = mirror.Center, ptHit = ray [1], ptOut = ray [2];
                double R = mirror.RadiusCurvature, h = ptC.Y - ray [0].Y;
                Assert.Equal (40, h, 3);
                // The hit point lies on the circle of radius R about the centre, so the normal
                // there is the line to ptC.
                Assert.Equal (R, Auxi_Geometry.Distance (ptC, ptHit), 2);
                // a ray at height h crosses the axis R / (2 cos(asin(h / R))) from the centre: past F by dX
                double xAxis = ptHit.X + (ptC.Y - ptHit.Y) * (ptOut.X - ptHit.X) / (ptOut.Y - ptHit.Y);
                // Math.Sqrt (1 - h * h / (R * R)) is cos (asin (h / R)). For example, with R = 200
                // and h = 40 it is 0.9798, so the crossing is 102.06 from the centre, 2.06 past F
                // at 100.
                Assert.Equal (R / (2 * Math.Sqrt (1 - h * h / (R * R))), xAxis - ptC.X, 2);
            }
        }

        [Fact]
        public void FlashlightTurnedAwayFromTheMirrorLightsNothing ()
        {
            using (Form_Mirror_Concave form = Open<Form_Mirror_Concave> ())
            {
                Flashlight flash = Field<Flashlight> (form, "flash_light");
                PointF ptSource = flash.RaySource;
                // right button on the handle, dragged round to the other side of the source: the light points left
                Drag (form, new PointF (ptSource.X - 30, ptSource.Y), new PointF (ptSource.X + 30, ptSource.Y), MouseButtons.Right);
                // An angle of π or -π means the light points left; Math.Abs accepts either sign.
                Assert.Equal (Math.PI, Math.Abs (flash.Angle), 3);
                // The list is empty: not even the source point is kept when the ray misses the
                // mirror.
                Assert.Empty (Field<List<PointF>> (form, "ptsRay"));
            }
        }
    }
}
