// Replacement for the keyword-matching base classes that StringMatchEx derives from (a copy of a
// library no registry here serves), written from StringMatchEx's own reading of the tables. '.' in
// a keyword stands for any one character that occurs in some keyword.
using System.Collections.Generic;
using System.Linq;

public abstract class BaseMatch
{
    public void SetKeywords(ICollection<string> keywords)
    {
        Build(keywords.Where(k => !string.IsNullOrEmpty(k)).Distinct().ToList());
    }

    protected abstract void Build(List<string> keywords);
}

/// <summary>
/// The tables are a deterministic automaton over the keyword trie. A state is the set of trie nodes
/// the text can be at; the root is always among them, so a keyword may begin anywhere.
/// </summary>
public abstract class BaseMatchEx : BaseMatch
{
    // Character to its index, 0 for a character in no keyword.
    protected int[] _dict;
    // State after a character index from the root.
    protected int[] _firstIndex;
    // Transitions of each state that differ from the root's.
    protected Dictionary<int, int>[] _nextIndex;
    // State after one '.' from each state, 0 for none.
    protected int[] _wildcard;
    // _resultIndex[_end[s] .. _end[s + 1]] are the keywords ending in state s, longest first.
    protected int[] _end;
    protected int[] _resultIndex;
    protected int[] _keywordLength;

    protected override void Build(List<string> keywords)
    {
        var children = new List<Dictionary<char, int>> { new Dictionary<char, int>() };
        var wild = new List<int> { 0 };
        var ends = new List<List<int>> { new List<int>() };
        var chars = new List<char> { '\0' };
        _dict = new int[char.MaxValue + 1];
        _keywordLength = keywords.Select(k => k.Length).ToArray();
        for (int k = 0; k < keywords.Count; k++)
        {
            int node = 0;
            foreach (var c in keywords[k])
            {
                if (c != '.' && _dict[c] == 0)
                {
                    _dict[c] = chars.Count;
                    chars.Add(c);
                }
                int next = c == '.' ? wild[node] : children[node].GetValueOrDefault(c);
                if (next == 0)
                {
                    next = children.Count;
                    children.Add(new Dictionary<char, int>());
                    wild.Add(0);
                    ends.Add(new List<int>());
                    if (c == '.')
                        wild[node] = next;
                    else
                        children[node][c] = next;
                }
                node = next;
            }
            ends[node].Add(k);
        }

        var states = new List<int[]> { new int[0] };
        var stateIds = new Dictionary<string, int> { [""] = 0 };
        int StateOf(IEnumerable<int> nodes)
        {
            var set = nodes.Where(n => n != 0).Distinct().OrderBy(n => n).ToArray();
            var key = string.Join(",", set);
            if (!stateIds.TryGetValue(key, out var id))
            {
                id = states.Count;
                stateIds[key] = id;
                states.Add(set);
            }
            return id;
        }
        // Every node's child on c and its '.' child, the root's included.
        int Step(int[] set, int charIndex)
        {
            return StateOf(set.Append(0).SelectMany(n => new[] { children[n].GetValueOrDefault(chars[charIndex]), wild[n] }));
        }

        _firstIndex = new int[chars.Count];
        for (int ci = 1; ci < chars.Count; ci++)
            _firstIndex[ci] = Step(states[0], ci);
        var nextIndex = new List<Dictionary<int, int>>();
        var wildcard = new List<int>();
        for (int s = 0; s < states.Count; s++)
        {
            var set = states[s];
            var transitions = new Dictionary<int, int>();
            var candidates = set.Any(n => wild[n] != 0)
                ? Enumerable.Range(1, chars.Count - 1)
                : set.SelectMany(n => children[n].Keys).Distinct().Select(c => _dict[c]);
            foreach (var ci in candidates.ToList())
            {
                int target = Step(set, ci);
                if (target != _firstIndex[ci])
                    transitions[ci] = target;
            }
            nextIndex.Add(transitions);
            wildcard.Add(StateOf(set.Select(n => wild[n])));
        }
        _nextIndex = nextIndex.ToArray();
        _wildcard = wildcard.ToArray();

        var results = new List<int>();
        _end = new int[states.Count + 1];
        for (int s = 0; s < states.Count; s++)
        {
            _end[s] = results.Count;
            results.AddRange(states[s].SelectMany(n => ends[n]).OrderByDescending(k => _keywordLength[k]));
        }
        _end[states.Count] = results.Count;
        _resultIndex = results.ToArray();
    }
}
