/*
 * Tests string similarity at two levels: the Similarity object that FindSimilarity builds from the
 * parts of two strings, and the JaroWinkler metric it compares those parts with. It checks the
 * ranking order, the split of parts into equal and similar ones, and known metric values.
 */
using System.Linq;
using Xunit;

public class SimilarityTests
{
    [Fact]
    public void FindSimilarity_RanksCandidatesByTheirParts()
    {
        // "Mane street 12" is expected to rank above "Main street 3": two equal parts plus a near
        // match outrank two equal parts with a mismatched number.
        var ranked = new[] { "Park avenue 7", "Mane street 12", "Main street 12", "Main street 3" }
            .Select(s => s.FindSimilarity("Main street 12"))
            .OrderByDescending(s => s)
            .Select(s => s.SourceString);

        Assert.Equal(new[] { "Main street 12", "Mane street 12", "Main street 3", "Park avenue 7" }, ranked);
    }

    [Fact]
    public void JaroWinkler_GivesKnownValues()
    {
        var metric = new JaroWinkler();

        // These reference pairs check the window, the count of transpositions and the prefix
        // boost; the trace for MARTHA is worked in the metric.
        Assert.Equal(0.961, metric.GetDistance("MARTHA", "MARHTA"), 3);
        Assert.Equal(0.840, metric.GetDistance("DWAYNE", "DUANE"), 3);
        Assert.Equal(0.813, metric.GetDistance("DIXON", "DICKSONX"), 3);
        Assert.Equal(1, metric.GetDistance("same", "same"));
        Assert.Equal(0, metric.GetDistance("abc", "xyz"));
        Assert.Equal(0, metric.GetDistance("abc", string.Empty));
    }

    [Fact]
    public void FindSimilarity_SplitsTargetPartsIntoFullSimilarAndDissimilar()
    {
        // "A" equals a source part but, being a single letter, counts as dissimilar, like "xa" (0.583 to "Main").
        Similarity similarity = "Main street, A 12".FindSimilarity("Main-stret A xa");

        Assert.Equal(new[] { "Main" }, similarity.FullEqualsParts);
        Assert.Equal("street", similarity.MaxSimilarParts.Single().Key);
        Assert.Equal((1 + 7 / 12f) / 2, similarity.Factor, 3);
    }

    [Fact]
    public void CompareTo_PutsFullPartsFirstAndNumericPartsNext()
    {
        Similarity full = "Main street".FindSimilarity("Main");
        Similarity similarOnly = "Mane street".FindSimilarity("Main");
        Similarity numeric = "Main 12".FindSimilarity("Park 12");
        Similarity word = "Main 12".FindSimilarity("Main 99");

        // Each pair is compared both ways so the comparison is checked in both directions.
        Assert.True(full.CompareTo(similarOnly) > 0);
        Assert.True(similarOnly.CompareTo(full) < 0);
        // An equal number part is expected to outweigh an equal word part.
        Assert.True(numeric.CompareTo(word) > 0);
        Assert.True(word.CompareTo(numeric) < 0);
    }
}
