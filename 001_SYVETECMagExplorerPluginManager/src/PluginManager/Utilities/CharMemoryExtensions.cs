namespace PluginManager.Utilities;

public static class CharMemoryExtensions
{
    /// <summary>
    /// The parts of the text between the separators, empty parts included.
    /// </summary>
    public static IEnumerable<ReadOnlyMemory<char>> Split(this ReadOnlyMemory<char> text, char separator)
    {
        int start = 0;
        for (int i = 0; i < text.Length; i++)
        {
            if (text.Span[i] != separator)
                continue;
            yield return text[start..i];
            start = i + 1;
        }
        yield return text[start..];
    }

    /// <summary>
    /// True when the text is the word, in any letter case.
    /// </summary>
    public static bool Matches(this ReadOnlySpan<char> text, string word) =>
        text.Equals(word, StringComparison.OrdinalIgnoreCase);
}
