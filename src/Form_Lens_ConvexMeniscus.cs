/*
 * A concrete single-lens window: it holds one convex meniscus lens and routes every hook of
 * Form_Lens_Single to it, building a default lens when the registry gives none.
 */
using System.Drawing;
using System.Windows.Forms;

using Microsoft.Win32;

using MoveGraphLibrary;

namespace GeometricOptics
{
    // The convex meniscus lens alone: moved, reshaped and turned by the mouse, tuned through its menu
    public class Form_Lens_ConvexMeniscus : Form_Lens_Single
    {
        private Lens_ConvexMeniscus m_lens;

        public Form_Lens_ConvexMeniscus () : base ("Convex meniscus lens")
        {
        }

        protected override GraphicalObject Lens { get { return (m_lens); } }

        protected override void DefaultView ()
        {
            m_lens = new Lens_ConvexMeniscus (this, mover, new PointF (380, 300), 600, 300, 400, 0, Color.LightBlue);
            m_lens.ShowNames_All = true;
            m_lens.ShowMarks_All = true;
            m_lens.ShowAxis = true;
            // Point names use the window's own font.
            m_lens.Font_PointNames = Font;
        }

        protected override void DrawLens (Graphics grfx) { m_lens.Draw (grfx); }
        protected override void PressLens (Point ptMouse, MouseButtons catcher, int iNode) { m_lens.Press (ptMouse, catcher, iNode); }
        protected override void LensParametersDialog (Point ptScreen) { m_lens.ParametersDialog (this, ParamsChanged, ptScreen); }
        protected override void CloseLensTuningForm () { m_lens.CloseTuningForm (); }
        /// <summary>
        /// The suffix "0" must match the one LensFromRegistry reads.
        /// </summary>
        protected override void LensIntoRegistry (RegistryKey key) { m_lens.IntoRegistry (key, "0"); }
        protected override bool LensFromRegistry (RegistryKey key)
        {
            m_lens = Lens_ConvexMeniscus.FromRegistry (this, mover, key, "0");
            // Null means nothing was stored or it could not be read, and the base window then
            // falls back to DefaultView.
            return (m_lens != null);
        }
    }
}
