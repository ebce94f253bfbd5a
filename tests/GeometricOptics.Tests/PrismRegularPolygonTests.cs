using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Microsoft.Win32;
using MoveGraphLibrary;
using Xunit;
using static GeometricOptics.Tests.WindowReach;

namespace GeometricOptics.Tests
{
    public class PrismRegularPolygonTests
    {
        // a press on one of the number box's arrows
        static void Arrow (Form_Prism_RegularPolygon form, bool up)
        {
            // Up arrow at 7, down arrow at 22 below the box top; these offsets hold only for the
            // default layout.
            float top = Field<Info_Resizable> (form, "info").Bottom + 60;    // where the default view puts the box
            Point pt = new Point (62, (int) top + (up ? 7 : 22));
            Click (form, pt);
        }
        static string [] Values (Form_Prism_RegularPolygon form)
        {
            ListView_GR list = Field<ListView_GR> (form, "listPrism");
            // Column 1 (the values) of the first five rows.
            return (Enumerable.Range (0, 5).Select (i => Rows (list) [i] [1]).ToArray ());
        }

        // the number box rebuilds the prism with as many vertices, in the same place; the ray (diamond) is traced through it
        // with all its internal reflections; with three vertices the ray comes back and ends on the flashlight
        [Fact]
        public void NumberBoxRebuildsThePrismAndTheRayIsTracedThroughIt ()
        {
            using (Form_Prism_RegularPolygon form = Open<Form_Prism_RegularPolygon> ())
            {
                Click (form, "Click_miDiamond");      // the default view keeps the glass chosen last
                // 24.415 is asin (1 / 2.420) in degrees. The fifth row is blank with 7 vertices
                // and shows 5 with 8.
                Assert.Equal (new [] { "200.00", "7", "2.420", "24.415", "  " }, Values (form));
                Arrow (form, true);
                Polygon_Regular prism = Field<Polygon_Regular> (form, "prism");
                Assert.Equal (8, prism.VerticesNumber);
                Assert.Equal (new PointF (540, 340), prism.Center);
                Assert.Equal (new [] { "200.00", "8", "2.420", "24.415", "5" }, Values (form));
                // Six presses from 8 would give 2, but the box stops at 3.
                for (int i = 0; i < 6; i++)
                    Arrow (form, false);
                Assert.Equal (3, Field<Polygon_Regular> (form, "prism").VerticesNumber);
                Assert.Equal ("1", Values (form) [4]);
                PointF ptEnd = Field<List<PointF>> (form, "ptsRay").Last ();
                RectangleF rcLight = Field<Flashlight> (form, "flash_light").RectAround;
                // One pixel of slack for rounding.
                Assert.True (RectangleF.Inflate (rcLight, 1, 1).Contains (ptEnd));
            }
        }

        // each menu choice sets the prism's index and the ray's colour; the choices, the vertices and the prism are kept
        // when the window is closed and opened again
        [Fact]
        public void GlassChoiceAndPrismAreKept ()
        {
            using (Form_Prism_RegularPolygon form = Open<Form_Prism_RegularPolygon> ())
            {
                Arrow (form, true);
                Click (form, "Click_miGlass_Violet");
                // 40.828 is asin (1 / 1.530) in degrees.
                Assert.Equal (new [] { "1.530", "40.828" }, Values (form).Skip (2).Take (2));
                Assert.Equal (Auxi_Colours.ColorPredefined (6), Field<Pen> (form, "penRay").Color);
                // Closing saves the choices. The next window is made without Open, because its
                // default view command would reset them.
                form.Close ();
            }
            using (Form_Prism_RegularPolygon form = new Form_Prism_RegularPolygon ())
            {
                form.Show ();
                Assert.Equal (new [] { "200.00", "8", "1.530", "40.828" }, Values (form).Take (4));
                Assert.Equal (8, Field<NumericUpDown_GR> (form, "numVertices").Value);
                Assert.Equal (new PointF (540, 340), Field<Polygon_Regular> (form, "prism").Center);
            }
        }

        // a view that can be restored only in part opens in the default view, with the diamond that the view shows:
        // the glass of the saved view is not kept for the next opening
        [Fact]
        public void ViewRestoredInPartKeepsTheGlassItShows ()
        {
            using (Form_Prism_RegularPolygon form = Open<Form_Prism_RegularPolygon> ())
            {
                Click (form, "Click_miGlass_Violet");
                form.Close ();
            }
            // Removes only the list's saved value, so the next restore is partial.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey (Form_Main.strRegKey + "Form_Prism_RegularPolygon", true))
                key.DeleteValue ("ListView_GR_listPrism");
            // Opened twice: the second opening shows that the first one did not save the violet
            // glass.
            for (int i = 0; i < 2; i++)
                using (Form_Prism_RegularPolygon form = new Form_Prism_RegularPolygon ())
                {
                    form.Show ();
                    Assert.Equal ("2.420", Values (form) [2]);
                    form.Close ();
                }
        }
    }
}
