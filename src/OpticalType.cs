/*
 * Declares an enum naming three optical behaviours: absorption, reflection and refraction.
 */
namespace GeometricOptics {
    public enum OpticalType {
        Absorption,
        Reflection,
        Refraction
    }
}
