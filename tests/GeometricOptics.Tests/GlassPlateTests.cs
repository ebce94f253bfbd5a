using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GeometricOptics;
using MoveGraphLibrary;
using Xunit;

namespace GeometricOptics.Tests
{
    // Reaching the private members of a window and driving it by its own mouse handlers (glass plate and prism windows)
    static class WindowReach
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        public static T Field<T> (object obj, string name) { return ((T) obj.GetType ().GetField (name, Private).GetValue (obj)); }
        public static void Call (Form form, string method, params object [] args) { form.GetType ().GetMethod (method, Private).Invoke (form, args); }
        public static void Click (Form form, string handler) { Call (form, handler, form, EventArgs.Empty); }
        public static void Mouse (Form form, string handler, Point pt)
        {
            typeof (Control).GetMethod (handler, Private).Invoke (form, new object [] { new MouseEventArgs (MouseButtons.Left, 1, pt.X, pt.Y, 0) });
        }
        // a left drag in one step; checkBetween looks at the window before the button is released
        public static void Drag (Form form, PointF ptFrom, PointF ptTo, Action checkBetween = null)
        {
            Mouse (form, "OnMouseDown", Point.Round (ptFrom));
            Mouse (form, "OnMouseMove", Point.Round (ptTo));
            checkBetween?.Invoke ();
            Mouse (form, "OnMouseUp", Point.Round (ptTo));
        }
        // the text of a list's row
        public static string [] Row (ListView_GR list, int iRow) { return (Field<List<string []>> (list, "rows") [iRow]); }
        // the window in its default view (its own menu command), whatever an earlier test saved
        public static T Open<T> () where T : Form, new ()
        {
            T form = new T ();
            form.Show ();
            Click (form, "Click_miDefaultView");
            return (form);
        }
    }

    public class GlassPlateTests
    {
        // a ray falling steeply on the narrow top side is trapped by total reflection and leaves by the bottom side:
        // one row per boundary point (angles from the normal, degrees)
        [Fact]
        public void RayOnTheNarrowSideIsTotallyReflectedInside ()
        {
            using (Form_GlassPlate form = WindowReach.Open<Form_GlassPlate> ())
            {
                Flashlight light = WindowReach.Field<Flashlight> (form, "flash_light");
                light.RaySource = new PointF (310, 88);
                light.Angle_Degree = -60;
                WindowReach.Call (form, "CheckProposedConfiguration");      // as the flashlight's menu commands do
                Assert.Equal (new [] { "(340, 140)", "30.00", "19.48",
                                       "(360, 196)", "70.52", "70.52",
                                       "(320, 310)", "70.52", "70.52",
                                       "(360, 423)", "70.52", "70.52",
                                       "(354, 440)", "19.48", "30.00" }, WindowReach.Field<List<string>> (form, "strWay"));
                Assert.Equal (7, WindowReach.Field<List<PointF>> (form, "ptsRay").Count);
            }
        }

        // a placement where the flashlight and the plate overlap is undone on release; any other one is kept,
        // however far the plate jumps in one step
        [Fact]
        public void OverlappingPlacementIsUndone ()
        {
            using (Form_GlassPlate form = WindowReach.Open<Form_GlassPlate> ())
            {
                Flashlight light = WindowReach.Field<Flashlight> (form, "flash_light");
                GlassPlate_Vertical glass = WindowReach.Field<GlassPlate_Vertical> (form, "glass");
                PointF ptHandle = Auxi_Geometry.PointToPoint (light.RaySource, light.Angle + Math.PI, 50);
                WindowReach.Drag (form, ptHandle, new PointF (ptHandle.X + 150, ptHandle.Y));
                Assert.Equal (new PointF (190, 340), light.RaySource);
                WindowReach.Drag (form, new PointF (340, 300), new PointF (640, 160));
                Assert.Equal (new PointF (620, 0), glass.Location);
                WindowReach.Drag (form, new PointF (640, 160), new PointF (170, 360));   // onto the flashlight
                Assert.Equal (new PointF (620, 0), glass.Location);
            }
        }

        // the flashlight's menu ticks Horizontal or Vertical after either command, and neither for a slanted one
        [Fact]
        public void FlashlightMenuTicksItsDirection ()
        {
            using (Form_GlassPlate form = WindowReach.Open<Form_GlassPlate> ())
            {
                ContextMenuStrip menu = WindowReach.Field<ContextMenuStrip> (form, "menuOnFlashlight");
                Func<string> ticked = () => {
                    WindowReach.Call (form, "Opening_menuOnFlashlight", menu, new CancelEventArgs ());
                    return (string.Concat (new [] { "miHor_Flashlight", "miVer_Flashlight" }.Where (name => ((ToolStripMenuItem) menu.Items [name]).Checked)));
                };
                Assert.Equal ("", ticked ());
                WindowReach.Click (form, "Click_miVer_Flashlight");
                Assert.Equal ("miVer_Flashlight", ticked ());
                WindowReach.Click (form, "Click_miHor_Flashlight");
                Assert.Equal ("miHor_Flashlight", ticked ());
            }
        }
    }
}
