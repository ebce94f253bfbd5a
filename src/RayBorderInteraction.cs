/*
 * Holds the outcome of a ray meeting a medium boundary: the interaction kind, the touch point and
 * an outgoing angle normalized by LimitedRadian. The empty form means no contact, the point-only
 * form means absorption there, and the three-argument form sets every value.
 */
using MoveGraphLibrary;
using System.Drawing;


namespace GeometricOptics {
    public class RayBorderInteraction {                             // Сущность, описывающая взаимодействие луча с границей среды. 
        private InteractionType typeInteraction;
        private PointF ptTouch;
        private double m_angleOut;

        public RayBorderInteraction() {
            typeInteraction = InteractionType.NoContact;
        }

        public RayBorderInteraction(PointF pt) {
            typeInteraction = InteractionType.Absorption;
            ptTouch = pt;
        }

        public RayBorderInteraction(InteractionType type_interact, PointF pt, double ang_out) {
            typeInteraction = type_interact;
            ptTouch = pt;
            m_angleOut = Auxi_Common.LimitedRadian(ang_out);
        }

        public InteractionType InteractionType {
            get { return typeInteraction; }
            set {
                // Only NoContact is accepted; any other value leaves the stored type unchanged, so
                // an interaction can be cleared but not reassigned.
                if (value == InteractionType.NoContact)
                    typeInteraction = value;
            }
        }

        public PointF TouchPoint {
            get { return ptTouch; }
        }

        public double AngleOut {
            get { return m_angleOut; }
        }
    }

}
