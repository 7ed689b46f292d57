/// <summary>
/// Tractor brands with fixed integers; NONE, zero, marks that no brand is chosen yet.
/// </summary>
public enum TraktorBrand
{
    NONE = 0,
    CASE = 1,
    CLAAS = 2,
    FENDT = 3,
    MF = 4,
    NH = 5,
    STEYR = 6,
    VALTRA = 7,
    JD = 8,
    LINDNER = 9,
}
