/*
 * Opens the demo windows. A table pairs each button caption with a factory, and the constructor
 * builds one button per row in a top-down column. Each click creates and shows a fresh window. The
 * static registry prefix here is shared by the demo windows, which add their own names to it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using MoveGraphLibrary;

namespace GeometricOptics
{
    // The main window: one button per demo window, opening it
    public class Form_Main : Form
    {
        // registry path prefix under which every window keeps its view (the forms append their names)
        public static string strRegKey = Auxi_DLL_Internal.PathDefinedByExecutable ();

        // the demo windows: the button's text and the window it opens
        static Tuple<string, Func<Form>> [] demos = {
            Tuple.Create<string, Func<Form>> ("Refraction and total internal reflection", () => new Form_Refraction ()),
            Tuple.Create<string, Func<Form>> ("Glass plate", () => new Form_GlassPlate ()),
            Tuple.Create<string, Func<Form>> ("Dispersion in triangular prism", () => new Form_Dispersion_Prism ()),
            Tuple.Create<string, Func<Form>> ("Prism (regular polygon)", () => new Form_Prism_RegularPolygon ()),
            Tuple.Create<string, Func<Form>> ("Dispersion in droplet", () => new Form_Droplet_Dispersion ()),
            Tuple.Create<string, Func<Form>> ("Rainbow explanation", () => new Form_RainbowExplanation ()),
            Tuple.Create<string, Func<Form>> ("Flat mirror", () => new Form_Mirror_Flat_Single ()),
            Tuple.Create<string, Func<Form>> ("Concave mirror", () => new Form_Mirror_Concave ()),
            Tuple.Create<string, Func<Form>> ("Image in concave mirror", () => new Form_Mirror_Concave_Image ()),
            Tuple.Create<string, Func<Form>> ("Image in convex mirror", () => new Form_Mirror_Convex_Image ()),
            Tuple.Create<string, Func<Form>> ("Spherical aberration", () => new Form_SphericalAberration ()),
            Tuple.Create<string, Func<Form>> ("Double convex lens", () => new Form_Lens_DoubleConvex ()),
            Tuple.Create<string, Func<Form>> ("Image in double convex lens", () => new Form_Lens_DoubleConvex_Image ()),
            Tuple.Create<string, Func<Form>> ("Double concave lens", () => new Form_Lens_DoubleConcave ()),
            Tuple.Create<string, Func<Form>> ("Image in double concave lens", () => new Form_Lens_DoubleConcave_Image ()),
            Tuple.Create<string, Func<Form>> ("Planoconvex lens", () => new Form_Lens_PlanoConvex ()),
            Tuple.Create<string, Func<Form>> ("Planoconcave lens", () => new Form_Lens_PlanoConcave ()),
            Tuple.Create<string, Func<Form>> ("Convex meniscus lens", () => new Form_Lens_ConvexMeniscus ()),
            Tuple.Create<string, Func<Form>> ("Concave meniscus lens", () => new Form_Lens_ConcaveMeniscus ()),
        };

        public Form_Main ()
        {
            Text = "Geometric optics";
            FlowLayoutPanel panel = new FlowLayoutPanel ();
            panel.Dock = DockStyle.Fill;
            panel.FlowDirection = FlowDirection.TopDown;
            panel.Padding = new Padding (12);
            // Buttons follow the table's order, top to bottom.
            foreach (Tuple<string, Func<Form>> demo in demos)
            {
                Button btn = new Button ();
                btn.Text = demo.Item1;
                btn.Size = new Size (320, 28);
                // Copied into a local, so each click handler keeps its own row's factory.
                Func<Form> create = demo.Item2;
                // Every click builds a new window and shows it without blocking, so repeated
                // clicks open several copies.
                btn.Click += delegate { create ().Show (); };
                panel.Controls.Add (btn);
            }
            Controls.Add (panel);
            // Height is 12 px of padding at the top and bottom plus 34 px per button: the 28 px
            // height and default 3 px margins above and below. 19 rows give 24 + 646 = 670, and
            // the height is never under 120.
            ClientSize = new Size (360, Math.Max (120, 24 + demos.Length * 34));
            StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
