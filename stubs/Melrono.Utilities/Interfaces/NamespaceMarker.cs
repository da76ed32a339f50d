// Stand-in for Melrono.Utilities, the maker's helper library, which cannot be had.
// The namespace Melrono.Utilities.Interfaces is imported by 002_Oscova/src/Oscova/Internal/ScoreEngine.cs,
// which uses nothing from it; this marker only makes the namespace exist.
namespace Melrono.Utilities.Interfaces
{
    internal interface INamespaceMarker
    {
    }
}
