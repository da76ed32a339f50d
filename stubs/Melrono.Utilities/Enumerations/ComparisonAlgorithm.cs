// Stand-in for Melrono.Utilities, the maker's helper library, which cannot be had.
// The ways Utility.Text.GetSimilarity compares two strings.
namespace Melrono.Utilities.Enumerations
{
    public enum ComparisonAlgorithm
    {
        /// <summary>Jaccard similarity of the sets of characters.</summary>
        Jaccard,

        /// <summary>Jaccard index of the sets of words.</summary>
        JaccardIndex
    }
}
