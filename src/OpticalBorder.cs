using System;
using System.Drawing;

using MoveGraphLibrary;

namespace GeometricOptics
{
    /// <summary>
    /// Border (segment A->B) between two media; a ray meets it and is refracted, reflected or absorbed.
    /// Side 1 (the first index or type) lies on the Angle_Border + pi/2 side of A->B, side 2 on the other;
    /// angles are radians, counter-clockwise on the screen (y up). The side of the ray's source decides:
    /// an absorbing side absorbs, a reflecting side reflects, indices refract by Snell's law
    /// n_src sin(alpha) = n_opp sin(beta), or reflect past the critical angle.
    /// </summary>
    public class OpticalBorder
    {
        const double AtStart = 1.0;         // a crossing nearer than this (pixels) to the ray's start is the start itself

        string m_name;
        PointF ptA, ptB;
        OpticalType type_1, type_2;
        double index_1 = 1, index_2 = 1;
        double m_alpha, m_beta;             // of the last interaction: from the normal, >= 0
        double indexSrc, indexOpp;          // of the last interaction

        public OpticalBorder(string name, PointF pt_A, PointF pt_B, OpticalType side_1, OpticalType side_2)
        {
            m_name = name;
            ptA = pt_A;
            ptB = pt_B;
            type_1 = side_1;
            type_2 = side_2;
        }
        public OpticalBorder(string name, PointF pt_A, PointF pt_B, OpticalType type)
            : this(name, pt_A, pt_B, type, type)
        {
        }
        public OpticalBorder(string name, PointF pt_A, PointF pt_B, double n_1, double n_2)
            : this(name, pt_A, pt_B, OpticalType.Refraction, OpticalType.Refraction)
        {
            index_1 = n_1;
            index_2 = n_2;
        }
        /// <summary>
        /// Border through the touch point along angleBorder (a tangent), length on each side of the point
        /// </summary>
        public OpticalBorder(string name, PointF ptTouch, double angleBorder, double length, double n_1, double n_2)
            : this(name, Auxi_Geometry.PointToPoint(ptTouch, angleBorder + Math.PI, length),
                   Auxi_Geometry.PointToPoint(ptTouch, angleBorder, length), n_1, n_2)
        {
        }

        public PointF Point_A { get { return ptA; } }
        public PointF Point_B { get { return ptB; } }
        public PointF[] Border
        {
            get { return new PointF[] { ptA, ptB }; }
            set { ptA = value[0]; ptB = value[1]; }
        }
        public double Angle_Border { get { return Auxi_Geometry.Angle(ptA, ptB); } }
        public double Alpha { get { return m_alpha; } }
        public double Beta { get { return m_beta; } }
        public double Index_OnSourceSide { get { return indexSrc; } }
        public double Index_OnOppositeSide { get { return indexOpp; } }

        public double Angle_Reflection(double angleIn)
        {
            return Auxi_Common.LimitedRadian(2 * Angle_Border - angleIn);
        }

        /// <summary>
        /// What happens to the ray from ptSource along angle (its segment of the given length) at this border
        /// </summary>
        public RayBorderInteraction Interaction(PointF ptSource, double angle, double length)
        {
            m_alpha = m_beta = 0;
            PointF ptCross = PointF.Empty;
            if (!Auxi_Geometry.Crossing_Segments(ptSource, Auxi_Geometry.PointToPoint(ptSource, angle, length), ptA, ptB, ref ptCross)
                || Auxi_Geometry.Distance(ptSource, ptCross) < AtStart)
                return new RayBorderInteraction();

            double angleToSide_1 = Angle_Border + Math.PI / 2;
            bool bSourceOnSide_1 = Math.Cos(angle - angleToSide_1) < 0;     // the ray goes from side 1 to side 2
            double normalIn = bSourceOnSide_1 ? angleToSide_1 + Math.PI : angleToSide_1;   // into the opposite side
            OpticalType typeSrc = bSourceOnSide_1 ? type_1 : type_2;
            indexSrc = bSourceOnSide_1 ? index_1 : index_2;
            indexOpp = bSourceOnSide_1 ? index_2 : index_1;
            double alphaSigned = Auxi_Common.LimitedRadian(angle - normalIn);
            m_alpha = Math.Abs(alphaSigned);

            if (typeSrc == OpticalType.Absorption)
                return new RayBorderInteraction(ptCross);
            double sinBeta = indexSrc / indexOpp * Math.Sin(m_alpha);
            if (typeSrc == OpticalType.Reflection || sinBeta > 1)
            {
                m_beta = m_alpha;
                return new RayBorderInteraction(InteractionType.Reflection, ptCross, Angle_Reflection(angle));
            }
            m_beta = Math.Asin(sinBeta);
            return new RayBorderInteraction(InteractionType.Refraction, ptCross,
                                            normalIn + Math.Sign(alphaSigned) * m_beta);
        }
    }
}
