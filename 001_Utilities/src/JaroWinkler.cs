/*
 * Computes Jaro–Winkler similarity in one method. It first pairs equal characters that lie within
 * a window of each other, then counts the matched characters that appear in a different order in
 * the two strings. It combines these into the Jaro score and adds a bonus for a shared prefix, but
 * only when the score is above 0.7.
 */
using System;

/// <summary>
/// Jaro–Winkler similarity of two strings: 1 for equal strings, 0 for strings with no common characters.
/// </summary>
public class JaroWinkler
{
    private const float BoostThreshold = 0.7f;
    private const float PrefixScale = 0.1f;
    private const int MaxPrefixLength = 4;

    public float GetDistance(string first, string second)
    {
        if (first == second)
            return 1;
        if (string.IsNullOrEmpty(first) || string.IsNullOrEmpty(second))
            return 0;

        // The window is half the longer length minus one. Two strings of six characters give a
        // window of 2, and the floor at 0 covers strings of length one or two.
        int window = Math.Max(0, Math.Max(first.Length, second.Length) / 2 - 1);
        var firstMatched = new bool[first.Length];
        var secondMatched = new bool[second.Length];

        int matches = 0;
        for (int i = 0; i < first.Length; i++)
        {
            int end = Math.Min(i + window + 1, second.Length);
            for (int j = Math.Max(0, i - window); j < end; j++)
            {
                if (secondMatched[j] || first[i] != second[j])
                    continue;
                firstMatched[i] = secondMatched[j] = true;
                matches++;
                break;
            }
        }
        if (matches == 0)
            return 0;

        // Matched characters that stand in another order; each transposition counts two of them.
        int outOfOrder = 0;
        for (int i = 0, j = 0; i < first.Length; i++)
        {
            if (!firstMatched[i])
                continue;
            while (!secondMatched[j])
                j++;
            if (first[i] != second[j])
                outOfOrder++;
            j++;
        }

        float m = matches;
        // For "MARTHA" and "MARHTA": six matches and outOfOrder 2 (T and H) give (1 + 1 + 5/6) / 3
        // ≈ 0.944. The shared prefix "MAR" then adds 3 × 0.1 × 0.056, which gives 0.961.
        float jaro = (m / first.Length + m / second.Length + (m - outOfOrder / 2f) / m) / 3;
        if (jaro <= BoostThreshold)
            return jaro;

        int prefix = 0;
        // The prefix is at most four characters and never longer than the shorter string, so the
        // boost stays below the gap to 1.
        while (prefix < Math.Min(MaxPrefixLength, Math.Min(first.Length, second.Length)) && first[prefix] == second[prefix])
            prefix++;
        return jaro + prefix * PrefixScale * (1 - jaro);
    }
}
