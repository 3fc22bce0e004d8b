/*
 * Searches text for keywords with a state machine whose tables come from BaseMatchEx, giving the
 * first match, every match, a yes/no test or masking. Each public method walks the text one
 * character at a time. A character mapped to 0 resets the state, and a missing transition restarts
 * from _firstIndex. The range _end[state] to _end[state + 1] lists _resultIndex entries whose
 * lengths locate a match ending at the current character. A nonzero _wildcard entry is followed by
 * a private overload of the same name.
 */
using System.Collections.Generic;
using System.Text;

public class StringMatchEx : BaseMatchEx
{
    public string FindFirst(string text)
    {
        int state = 0;

        for (int i = 0; i < text.Length; i++)
        {
            var c = text[i];
            // _dict is indexed by the character code itself, so it must have an entry for every
            // character the text can contain.
            var charIndex = _dict[c];
            if (charIndex == 0)
            {
                state = 0;
                continue;
            }

            int nextState;
            // State 0 has no transitions of its own. A fresh start, or a character with no
            // transition, falls back to the state that character begins, but the current state's
            // wildcard branch is tried first, from the next character.
            if (state == 0 || !_nextIndex[state].TryGetValue(charIndex, out nextState))
            {
                if (_wildcard[state] > 0)
                {
                    // A match on the wildcard branch is returned at once, even if it ends further
                    // right than one the main scan would reach sooner.
                    var res = FindFirst(text, i + 1, _wildcard[state]);
                    if (res != null)
                        return res;
                }

                nextState = _firstIndex[charIndex];
            }

            // 确认一个关键词
            if (nextState != 0)
            {
                var s = _end[nextState];
                var e = _end[nextState + 1];
                // Only the first output entry is used; other keywords ending in this state are not
                // considered here.
                if (s < e)
                {
                    var kwd = _keywordLength[_resultIndex[s]];
                    // The match ends at i, so with i = 5 and a keyword length of 3 it starts at 3.
                    // A negative start means the keyword is longer than the text read so far, and
                    // it is skipped.
                    var index = i - kwd + 1;
                    if (index >= 0)
                        return text.Substring(index, kwd);
                }
            }

            state = nextState;
        }

        return null;
    }

    /// <summary>
    /// Follows a wildcard branch from state p, starting at index. It never restarts: an unmapped
    /// character or a missing transition ends the branch with null, unless p has its own wildcard
    /// to follow from the next character.
    /// </summary>
    string FindFirst(string text, int index, int p)
    {
        for (int i = index; i < text.Length; i++)
        {
            var c = text[i];
            var charIndex = _dict[c];
            if (charIndex == 0)
            {
                return null;
            }

            if (p == 0 || !_nextIndex[p].TryGetValue(charIndex, out var nextState))
            {
                if (_wildcard[p] > 0)
                    return FindFirst(text, i + 1, _wildcard[p]);
                return null;
            }

            var s = _end[nextState];
            var e = _end[nextState + 1];
            if (s < e)
            {
                var kwd = _keywordLength[_resultIndex[s]];
                var index1 = i - kwd + 1;
                if (index1 >= 0)
                    return text.Substring(index1, kwd);
            }

            p = nextState;
        }

        return null;
    }

    /// <summary>
    /// Collects every output entry at every position, so overlapping keywords, several keywords
    /// ending together and repeats reached through wildcard branches all appear. Branch results are
    /// appended before the main scan's result at the current position, so the list is not strictly
    /// ordered by position.
    /// </summary>
    public List<string> FindAll(string text)
    {
        var results = new List<string>();
        int state = 0;

        for (int i = 0; i < text.Length; i++)
        {
            var c = text[i];
            var charIndex = _dict[c];
            if (charIndex == 0)
            {
                state = 0;
                continue;
            }

            int nextState;
            if (state == 0 || !_nextIndex[state].TryGetValue(charIndex, out nextState))
            {
                if (_wildcard[state] > 0)
                    FindAll(text, i + 1, _wildcard[state], results);

                nextState = _firstIndex[charIndex];
            }

            // 确认一个关键词
            if (nextState != 0)
            {
                var s = _end[nextState];
                var e = _end[nextState + 1];
                for (int j = s; j < e; j++)
                {
                    var kwd = _keywordLength[_resultIndex[j]];
                    var index = i - kwd + 1;
                    if (index < 0) continue;

                    var result = text.Substring(index, kwd);
                    results.Add(result);
                }
            }

            state = nextState;
        }

        return results;
    }

    /// <summary>
    /// Appends into the caller's list instead of returning, so the public method sees branch
    /// matches without merging anything.
    /// </summary>
    void FindAll(string text, int index, int p, List<string> result)
    {
        for (int i = index; i < text.Length; i++)
        {
            var c = text[i];
            var charIndex = _dict[c];
            if (charIndex == 0)
            {
                return;
            }

            if (p == 0 || !_nextIndex[p].TryGetValue(charIndex, out var nextState))
            {
                if (_wildcard[p] > 0)
                {
                    FindAll(text, i + 1, _wildcard[p], result);
                }

                return;
            }

            var s = _end[nextState];
            var e = _end[nextState + 1];
            for (int j = s; j < e; j++)
            {
                var kwd = _keywordLength[_resultIndex[j]];
                var index1 = i - kwd + 1;
                if (index1 < 0) continue;

                var res = text.Substring(index1, kwd);
                result.Add(res);
            }

            p = nextState;
        }
    }

    /// <summary>
    /// Follows the same path as FindFirst but returns true at the first output entry instead of
    /// building a substring.
    /// </summary>
    public bool ContainsAny(string text)
    {
        int state = 0;

        for (int i = 0; i < text.Length; i++)
        {
            var c = text[i];
            var charIndex = _dict[c];
            if (charIndex == 0)
            {
                state = 0;
                continue;
            }

            int nextState;
            if (state == 0 || !_nextIndex[state].TryGetValue(charIndex, out nextState))
            {
                if (_wildcard[state] > 0 && ContainsAny(text, i + 1, _wildcard[state]))
                {
                    return true;
                }

                nextState = _firstIndex[charIndex];
            }

            // 确认一个关键词
            if (nextState != 0)
            {
                var s = _end[nextState];
                var e = _end[nextState + 1];
                if (s < e)
                {
                    return true;
                }
            }

            state = nextState;
        }

        return false;
    }

    bool ContainsAny(string text, int index, int p)
    {
        for (int i = index; i < text.Length; i++)
        {
            var c = text[i];
            var charIndex = _dict[c];
            if (charIndex == 0)
            {
                return false;
            }

            if (p == 0 || !_nextIndex[p].TryGetValue(charIndex, out var nextState))
            {
                return (_wildcard[p] > 0 && ContainsAny(text, i + 1, _wildcard[p]));
            }

            var s = _end[nextState];
            var e = _end[nextState + 1];
            if (s < e)
            {
                var kwd = _keywordLength[_resultIndex[s]];
                var index1 = i - kwd + 1;
                if (index1 >= 0) return true;
            }

            p = nextState;
        }

        return false;
    }

    /// <summary>
    /// Copies text into a StringBuilder and overwrites each matched keyword's characters with
    /// replaceChar. The length never changes, and overlapping matches simply mask their union.
    /// </summary>
    public string Replace(string text, char replaceChar = '*')
    {
        var result = new StringBuilder(text);
        int state = 0;

        for (int i = 0; i < text.Length; i++)
        {
            var c = text[i];
            var charIndex = _dict[c];
            if (charIndex == 0)
            {
                state = 0;
                continue;
            }

            int nextState;
            if (state == 0 || !_nextIndex[state].TryGetValue(charIndex, out nextState))
            {
                if (_wildcard[state] > 0)
                    Replace(text, i + 1, _wildcard[state], replaceChar, result);

                nextState = _firstIndex[charIndex];
            }

            // 确认一个关键词
            if (nextState != 0)
            {
                var s = _end[nextState];
                var e = _end[nextState + 1];
                if (s < e)
                {
                    var kwd = _keywordLength[_resultIndex[s]];
                    // With i = 6 and a keyword length of 4, index is 3, so positions 3 to 6 are
                    // replaced.
                    var index = i + 1 - kwd;
                    if (index >= 0)
                        for (int j = index; j <= i; j++)
                        {
                            result[j] = replaceChar;
                        }
                }
            }

            state = nextState;
        }

        return result.ToString();
    }

    /// <summary>
    /// Writes into the shared StringBuilder, so masks found on wildcard branches appear in the
    /// returned string even though this returns nothing.
    /// </summary>
    void Replace(string text, int index, int p, char replaceChar, StringBuilder result)
    {
        for (int i = index; i < text.Length; i++)
        {
            var c = text[i];
            var charIndex = _dict[c];
            if (charIndex == 0)
            {
                return;
            }

            if (p == 0 || !_nextIndex[p].TryGetValue(charIndex, out var nextState))
            {
                if (_wildcard[p] > 0)
                {
                    Replace(text, i + 1, _wildcard[p], replaceChar, result);
                }

                return;
            }

            var s = _end[nextState];
            var e = _end[nextState + 1];
            if (s < e)
            {
                var kwd = _keywordLength[_resultIndex[s]];
                var index1 = i + 1 - kwd;
                if (index1 >= 0)
                    for (int j = index1; j <= i; j++)
                    {
                        result[j] = replaceChar;
                    }
            }

            p = nextState;
        }
    }
}
