/*
 * Scores how well a target string's words match a source string's words and ranks the results.
 * FindSimilarity splits both strings into words and pairs each target word with the source word
 * that scores highest in JaroWinkler. It sorts each pair into exact, close or weak matches on a
 * Similarity. CompareTo then orders Similarity objects by exact matches first and scores second.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class Similarity : IComparable<Similarity>
{
    public Similarity()
    {
        FullEqualsParts = new List<string>();
        MaxSimilarParts = new List<KeyValuePair<string,float>>();
    }

    public string SourceString { get; set; }

    public List<string> FullEqualsParts { get; set; }

    public List<KeyValuePair<string,float>> MaxSimilarParts { get; set; }

    public float Factor { get; set; }

    public float GetResultFactor()
    {
        // Each exact word adds 1 plus its length / 15 in integer division, so a 14-character word
        // adds 1 and a 15-character word adds 2. Close matches add their scores, and weak ones
        // enter through Factor.
        return Factor + FullEqualsParts.Sum(i => 1 + i.Length / 15) + MaxSimilarParts.Sum(i => i.Value);
    }

    /// <summary>
    /// Tie-breaks in order: having any exact words, number of exact words, number of exact words
    /// that parse as int, then the full score. When neither side has exact words, it compares
    /// Factor plus the close scores. Exact lists {"12","main"} and {"main","road"} tie on count,
    /// and the first wins with one numeric word to none.
    /// </summary>
    public int CompareTo(Similarity other)
    {
        if (FullEqualsParts.Count > 0 && other.FullEqualsParts.Count == 0)
            return 1;
        if (FullEqualsParts.Count == 0 && other.FullEqualsParts.Count > 0)
            return -1;
        if (FullEqualsParts.Count > 0 && other.FullEqualsParts.Count > 0)
        {
            if (FullEqualsParts.Count != other.FullEqualsParts.Count)
                return FullEqualsParts.Count.CompareTo(other.FullEqualsParts.Count);
            
            var c0 = FullEqualsParts.Count(i =>
                                               {
                                                   int a;
                                                   return int.TryParse(i, out a);
                                               });
            var c1 = other.FullEqualsParts.Count(i =>
                                                 {
                                                     int a;
                                                     return int.TryParse(i, out a);
                                                 });
            if( c0 > 0 || c1 > 0 )
            {
                if( c0 != c1 )
                {
                    return c0.CompareTo(c1);
                }
            }

            float r0 = Factor + FullEqualsParts.Sum(i => 1 + i.Length / 15) + MaxSimilarParts.Sum(i => i.Value);
            float r1 = other.Factor + other.FullEqualsParts.Sum(i => 1 + i.Length / 15) + other.MaxSimilarParts.Sum(i => i.Value);
            return r0.CompareTo(r1);
        }
        float rr0 = Factor + MaxSimilarParts.Sum(i => i.Value);
        float rr1 = other.Factor + other.MaxSimilarParts.Sum(i => i.Value);
        return rr0.CompareTo(rr1);
    }
}

public static class StringMetricsExtensions
{
    public static Similarity FindSimilarity(this string source, string target)
    {
        var res = new Similarity();
        res.SourceString = source;

        var jaroWinkler = new JaroWinkler();
        char[] charsToSplit = new char[] { ' ', '-', ',', '.', '"' };
        string[] sourceParts = source.Split(charsToSplit, StringSplitOptions.RemoveEmptyEntries);
        string[] targetParts = target.Split(charsToSplit, StringSplitOptions.RemoveEmptyEntries);
        var sims = new List<float>();
        foreach( var targetPart in targetParts )
        {
            float maxSimilar = 0;
            string maxSimilarPart = string.Empty;
            foreach( var sourcePart in sourceParts )
            {
                float similar = jaroWinkler.GetDistance(sourcePart, targetPart);
                if( similar > maxSimilar )
                {
                    maxSimilar = similar;
                    maxSimilarPart = sourcePart;
                }
            }
            // A score under 0.8, or a single non-digit character even when identical, counts as
            // weak. When no source word scores above 0, maxSimilarPart stays empty and the score 0
            // is weak.
            if (maxSimilar < 0.8 || (maxSimilarPart.Length == 1 && !int.TryParse(maxSimilarPart, out int _)))
            {
                sims.Add(maxSimilar);
            }
            else if (maxSimilar == 1)
                res.FullEqualsParts.Add(maxSimilarPart);
            else
                res.MaxSimilarParts.Add(new KeyValuePair<string, float>(maxSimilarPart, maxSimilar));
        }

        // Factor is the mean of the weak scores only, so 0.5 and 0.7 give 0.6. It is 0 when there
        // are none.
        res.Factor = (sims.Count() > 0) ? sims.Average() : 0;
        return res;
    }
}
