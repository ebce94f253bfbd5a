using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using GeometricOptics;
using MoveGraphLibrary;
using Xunit;

namespace GeometricOptics.Tests
{
    // the mirror windows driven as a user drives them: their own mouse handlers and menu handlers
    static class MirrorWindow
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        public static object Field (object obj, string name)
        {
            return (obj.GetType ().GetField (name, Private).GetValue (obj));
        }
        public static object Prop (object obj, string name)
        {
            return (obj.GetType ().GetProperty (name).GetValue (obj));
        }
        // shown in its default view (not what an earlier test left in the registry)
        public static Form Open (Type type)
        {
            Form form = (Form) Activator.CreateInstance (type);
            form.Show ();
            Menu (form, "Click_miDefaultView");
            return (form);
        }
        public static void Menu (Form form, string handler)
        {
            form.GetType ().GetMethod (handler, Private).Invoke (form, new object [] { null, EventArgs.Empty });
        }
        static void Mouse (Form form, string handler, MouseButtons button, PointF pt)
        {
            Point ptMouse = Point.Round (pt);
            typeof (Control).GetMethod (handler, Private).Invoke (form, new object [] { new MouseEventArgs (button, 1, ptMouse.X, ptMouse.Y, 0) });
        }
        public static void Drag (Form form, PointF ptFrom, PointF ptTo, MouseButtons button = MouseButtons.Left)
        {
            Mouse (form, "OnMouseDown", button, ptFrom);
            Mouse (form, "OnMouseMove", button, ptTo);
            Mouse (form, "OnMouseUp", button, ptTo);
        }
    }

    public class MirrorConcaveTests
    {
        [Fact]
        public void RayReflectsByTheNormalAndCrossesTheAxisBeyondF ()
        {
            using (Form form = MirrorWindow.Open (typeof (Form_Mirror_Concave)))
            {
                Mirror_Concave mirror = (Mirror_Concave) MirrorWindow.Field (form, "mirror");
                Flashlight flash = (Flashlight) MirrorWindow.Field (form, "flash_light");
                PointF ptHandle = new PointF (flash.RaySource.X - 30, flash.RaySource.Y);
                MirrorWindow.Drag (form, ptHandle, new PointF (ptHandle.X, ptHandle.Y + 20));    // 40 above the axis
                List<PointF> ray = (List<PointF>) MirrorWindow.Field (form, "ptsRay");
                PointF ptC = mirror.Center, ptHit = ray [1], ptOut = ray [2];
                double R = mirror.RadiusCurvature, h = ptC.Y - ray [0].Y;
                Assert.Equal (40, h, 3);
                Assert.Equal (R, Auxi_Geometry.Distance (ptC, ptHit), 2);
                // a ray at height h crosses the axis R / (2 cos(asin(h / R))) from the centre: past F by dX
                double xAxis = ptHit.X + (ptC.Y - ptHit.Y) * (ptOut.X - ptHit.X) / (ptOut.Y - ptHit.Y);
                Assert.Equal (R / (2 * Math.Sqrt (1 - h * h / (R * R))), xAxis - ptC.X, 2);
            }
        }

        [Fact]
        public void FlashlightTurnedAwayFromTheMirrorLightsNothing ()
        {
            using (Form form = MirrorWindow.Open (typeof (Form_Mirror_Concave)))
            {
                Flashlight flash = (Flashlight) MirrorWindow.Field (form, "flash_light");
                PointF ptSource = flash.RaySource;
                // right button on the handle, dragged round to the other side of the source: the light points left
                MirrorWindow.Drag (form, new PointF (ptSource.X - 30, ptSource.Y), new PointF (ptSource.X + 30, ptSource.Y), MouseButtons.Right);
                Assert.Equal (Math.PI, Math.Abs (flash.Angle), 3);
                Assert.Empty ((List<PointF>) MirrorWindow.Field (form, "ptsRay"));
            }
        }
    }
}
