/// <summary>
/// Checks a multi-keyword matcher that is set up once through SetKeywords and then queried with
/// FindFirst, FindAll, ContainsAny and Replace. The expectations report matches in order of where
/// they end, with the longer keyword first when two share an end. Replace masks every matched
/// character and keeps the length.
/// </summary>
public class StringMatchTests
{
    static StringMatchEx Matcher(params string[] keywords)
    {
        var matcher = new StringMatchEx();
        matcher.SetKeywords(keywords);
        return matcher;
    }

    [Fact]
    public void FindsReplacesAndDetectsKeywords()
    {
        var matcher = Matcher("he", "she", "his", "hers");

        Assert.Equal("she", matcher.FindFirst("ushers"));
        // In "ushers", "she" and "he" both end at index 3 and "hers" ends at 5, so Replace masks
        // indices 1 to 5.
        Assert.Equal(new[] { "she", "he", "hers" }, matcher.FindAll("ushers"));
        Assert.True(matcher.ContainsAny("ushers"));
        Assert.Equal("u*****", matcher.Replace("ushers"));
    }

    [Fact]
    public void TextWithoutKeywordsFindsNothing()
    {
        foreach (var text in new[] { "xyz", "" })
        {
            var matcher = Matcher("he", "she", "his", "hers");
            Assert.Null(matcher.FindFirst(text));
            Assert.Empty(matcher.FindAll(text));
            Assert.False(matcher.ContainsAny(text));
            Assert.Equal(text, matcher.Replace(text));
        }
    }

    [Fact]
    public void OverlappingAndNestedKeywordsAreAllFound()
    {
        var matcher = Matcher("abcd", "bc", "c", "cde");

        // In "abcdec", bc and c end at 2, abcd at 3, cde at 4 and the second c at 5. FindFirst
        // therefore gives bc, although abcd starts earlier.
        Assert.Equal(new[] { "bc", "c", "abcd", "cde", "c" }, matcher.FindAll("abcdec"));
        Assert.Equal("bc", matcher.FindFirst("abcdec"));
        Assert.Equal("******", matcher.Replace("abcdec"));
    }

    [Fact]
    public void ReplaceMasksEachKeywordAndKeepsTheLength()
    {
        var matcher = Matcher("bad", "worse");

        Assert.Equal("a *** day, ***** night", matcher.Replace("a bad day, worse night"));
        Assert.Equal("a ### day", matcher.Replace("a bad day", '#'));
    }

    [Fact]
    public void ADotStandsForOneKeywordCharacter()
    {
        Assert.Equal("aac", Matcher("a.c").FindFirst("xaacx"));
        Assert.Equal("x***x", Matcher("a.c").Replace("xaacx"));
        Assert.True(Matcher("a.c").ContainsAny("xaacx"));
        // Where another keyword goes on with that character, both are followed.
        Assert.Equal(new[] { "ab", "abc" }, Matcher("ab", "a.c").FindAll("abc"));
        Assert.Equal(new[] { "b", "abc" }, Matcher("a.c", "b").FindAll("xabcx"));
    }

    [Fact]
    public void ACharacterInNoKeywordEndsAPartialMatch()
    {
        // The character x occurs in no keyword, so the dot does not match it.
        Assert.Null(Matcher("a.c").FindFirst("axc"));
        Assert.Equal(new[] { "abc" }, Matcher("abc").FindAll("abxabc"));
    }
}
