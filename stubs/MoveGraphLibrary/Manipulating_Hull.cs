// Stand-in for MoveGraphLibrary's Manipulating_Hull (the library can't be had): written from its callers in src/.
// Form_Prism_RegularPolygon.cs only names it in a using alias and never uses it: the type has to exist, nothing more.
namespace MoveGraphLibrary
{
    public enum Manipulating_Hull { }
}
