/*
 * Declares two enums: triangle shape kinds, and the OpticalType values plus NoContact for no
 * interaction.
 */
namespace GeometricOptics {
    #region Triangle
    public enum Triangle_Type {
        Arbitrary,
        Isosceles,
        Equilateral
    };

    public enum InteractionType {
        NoContact,
        Absorption,
        Reflection,
        Refraction
    }

    #endregion
}
