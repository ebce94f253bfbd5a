namespace GeometricOptics {
}
