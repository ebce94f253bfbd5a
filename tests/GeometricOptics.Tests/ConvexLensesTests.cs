/*
 * Checks the convex meniscus and plano-convex lens windows by driving them as a user would.
 * Dragging a reshaping point 20 along the lens axis must thicken the lens by about 20, keep the
 * other dimension, and give the radius that follows from the half-diameter and the depth. A fresh
 * window must then open with that same thickness. The shared helper walks from a right click
 * through the first menu command to the tuning form and flips the axis check box there. A further
 * test grows the meniscus tuning form, checks the registry array written for it, and expects the
 * same size when the form is reopened.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using MoveGraphLibrary;
using Xunit;
using static GeometricOptics.Tests.WindowReach;

namespace GeometricOptics.Tests
{
    // The convex meniscus and plano-convex windows, driven through their own mouse handlers
    public class ConvexLensesTests
    {
        // a right click on the lens gives its menu; Modify... opens the tuning form; a click on its axis check box
        static void ShowAxisThroughTuningForm (Form form, PointF ptInLens, Func<Form> tuningForm, Func<bool> showAxis)
        {
            // A right-button press and release on one point acts as a right click, so the point
            // must lie inside the lens for the window to switch to the lens menu.
            Drag (form, ptInLens, ptInLens, MouseButtons.Right);
            Assert.Same (Field<ContextMenuStrip> (form, "menuOnLens"), form.ContextMenuStrip);
            // The first menu item is clicked by position, so reordering the menu changes which
            // command this test runs.
            form.ContextMenuStrip.Items [0].PerformClick ();
            Form tuning = tuningForm ();
            Assert.Same (form, tuning.Owner);
            bool bAxis = showAxis ();
            // The click point is in the tuning form's own coordinates, because it is dragged on
            // the tuning form rather than on the lens window.
            PointF ptBox = Auxi_Geometry.Middle (Field<CheckBox_GR> (tuning, "chboxAxis").RectAround);
            Drag (tuning, ptBox, ptBox);
            // The flag is read both before and after the click, so the check holds whichever axis
            // state the lens starts in.
            Assert.Equal (!bAxis, showAxis ());
            tuning.Close ();
        }

        [Fact]
        public void ConvexMeniscus_DraggingNThickensTheLensAtTheSameInnerCurveAndIsKept ()
        {
            // Declared outside both using blocks so that the second window can be compared against
            // the thickness the first one ended with.
            double thickness;
            using (Form_Lens_ConvexMeniscus form = new Form_Lens_ConvexMeniscus ())
            {
                form.Show ();
                Lens_ConvexMeniscus lens = Field<Lens_ConvexMeniscus> (form, "m_lens");
                double sagitta = lens.Sagitta, diameter = lens.Diameter, thick0 = lens.Thickness;
                // The tolerance of plus or minus 0.5 below allows for the drag not landing exactly
                // 20 along the lens angle.
                Drag (form, lens.Point_N, Auxi_Geometry.PointToPoint (lens.Point_N, lens.Angle, 20));
                Assert.InRange (lens.Thickness, thick0 + 19.5, thick0 + 20.5);
                Assert.Equal (sagitta, lens.Sagitta, 6);
                Assert.Equal (diameter, lens.Diameter, 6);
                // The radius of a spherical cap with half-chord R and depth d is (R²/d + d)/2, and
                // the outer face's depth is the inner sagitta plus the thickness; for example R =
                // 100 and d = 50 give (200 + 50)/2 = 125.
                double R = diameter / 2, d = sagitta + lens.Thickness;
                Assert.Equal ((R * R / d + d) / 2, lens.Radius_Outer, 6);
                thickness = lens.Thickness;
                // The first window is closed explicitly, so that the new thickness is kept before
                // the second window is constructed.
                form.Close ();
            }
            using (Form_Lens_ConvexMeniscus form = new Form_Lens_ConvexMeniscus ())
            {
                form.Show ();
                // This comparison uses only three decimals, looser than the six used above.
                Assert.Equal (thickness, Field<Lens_ConvexMeniscus> (form, "m_lens").Thickness, 3);
            }
        }

        [Fact]
        public void ConvexMeniscus_TuningFormChangesTheLensInTheWindow ()
        {
            using (Form_Lens_ConvexMeniscus form = new Form_Lens_ConvexMeniscus ())
            {
                form.Show ();
                Lens_ConvexMeniscus lens = Field<Lens_ConvexMeniscus> (form, "m_lens");
                // The middle of segment M-N is used as a press point in the lens body, away from
                // the reshaping points.
                ShowAxisThroughTuningForm (form, Auxi_Geometry.Middle (lens.Point_M, lens.Point_N), () => lens.TuningForm, () => lens.ShowAxis);
            }
        }

        [Fact]
        public void ConvexMeniscus_TuningFormKeepsItsLayout ()
        {
            using (Form_Lens_ConvexMeniscus form = new Form_Lens_ConvexMeniscus ())
            {
                form.Show ();
                Lens_ConvexMeniscus lens = Field<Lens_ConvexMeniscus> (form, "m_lens");
                // Opens the tuning form directly rather than through the menu.
                lens.ParametersDialog (form, null, new Point (100, 100));
                // The grown size differs from the form's default size, so an equal size on
                // reopening can only come from the saved layout.
                Size size = lens.TuningForm.ClientSize + new Size (17, 11);
                lens.TuningForm.ClientSize = size;
                lens.TuningForm.Close ();
                // .NET refuses a saved array with empty (null) entries, Mono keeps it: none may be left
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey (Form_Main.strRegKey + "Form_Tuning_Lens_ConvexMeniscus"))
                    Assert.All ((string []) key.GetValue ("Main"), str => Assert.False (string.IsNullOrEmpty (str)));
                // Reopening must read back the layout that was saved when the form was closed
                // above.
                lens.ParametersDialog (form, null, new Point (100, 100));
                Assert.Equal (size, lens.TuningForm.ClientSize);
                lens.TuningForm.Close ();
            }
        }

        [Fact]
        public void PlanoConvex_DraggingDThickensTheLensAtTheSameDiameterAndIsKept ()
        {
            double thickness;
            using (Form_Lens_PlanoConvex form = new Form_Lens_PlanoConvex ())
            {
                form.Show ();
                Lens_PlanoConvex lens = Field<Lens_PlanoConvex> (form, "m_lens");
                double diameter = lens.Diameter, thick0 = lens.Thickness;
                // For this lens, point D takes the role that N has for the meniscus: it is dragged
                // 20 along the lens angle.
                Drag (form, lens.Point_D, Auxi_Geometry.PointToPoint (lens.Point_D, lens.Angle, 20));
                Assert.InRange (lens.Thickness, thick0 + 19.5, thick0 + 20.5);
                Assert.Equal (diameter, lens.Diameter, 6);
                // With a flat back, the curved face's depth is the whole thickness, so the radius
                // is (R²/t + t)/2; for example R = 120 and t = 60 give (240 + 60)/2 = 150.
                double R = diameter / 2, t = lens.Thickness;
                Assert.Equal ((R * R / t + t) / 2, lens.RadiusCurvature, 6);
                thickness = lens.Thickness;
                form.Close ();
            }
            using (Form_Lens_PlanoConvex form = new Form_Lens_PlanoConvex ())
            {
                form.Show ();
                Assert.Equal (thickness, Field<Lens_PlanoConvex> (form, "m_lens").Thickness, 3);
            }
        }

        [Fact]
        public void PlanoConvex_TuningFormChangesTheLensInTheWindow ()
        {
            using (Form_Lens_PlanoConvex form = new Form_Lens_PlanoConvex ())
            {
                form.Show ();
                Lens_PlanoConvex lens = Field<Lens_PlanoConvex> (form, "m_lens");
                // The press point is the middle of M-D, inside the plano-convex body.
                ShowAxisThroughTuningForm (form, Auxi_Geometry.Middle (lens.Point_M, lens.Point_D), () => lens.TuningForm, () => lens.ShowAxis);
            }
        }
    }
}
