// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace DevExpress.XtraEditors.Mask
{
    /// <summary>
    /// Tells whether a text can still grow into a match of a regular expression, so that a
    /// RegEx mask can drop a keystroke that no completion could match. The pattern is read into a
    /// small automaton (characters, sets, escapes, groups, alternatives and quantifiers); a
    /// pattern it cannot read lets every text through.
    /// </summary>
    internal class RegexPrefixMatcher
    {
        private const int UnboundedLimit = 1000;
        private readonly List<State> _states = new List<State>();
        private readonly string _pattern;
        private readonly int _start = -1;
        private int _position;

        public RegexPrefixMatcher(string pattern)
        {
            _pattern = pattern ?? string.Empty;
            try
            {
                var fragment = ParseAlternation();
                if (_position != _pattern.Length)
                {
                    return;
                }

                var accept = NewState();
                _states[fragment.End].Epsilon.Add(accept);
                _start = fragment.Start;
            }
            catch (ArgumentException)
            {
                _start = -1;
            }
        }

        /// <summary>True when some completion of the text could match the whole pattern.</summary>
        public bool IsPrefix(string text)
        {
            if (_start < 0)
            {
                return true;
            }

            var current = Closure(new HashSet<int> { _start });
            foreach (var c in text)
            {
                var next = new HashSet<int>();
                foreach (var index in current)
                {
                    var state = _states[index];
                    if (state.Test != null && state.Test(c))
                    {
                        next.Add(state.Next);
                    }
                }

                current = Closure(next);
                if (current.Count == 0)
                {
                    return false;
                }
            }

            return true;
        }

        private HashSet<int> Closure(HashSet<int> states)
        {
            var stack = new Stack<int>(states);
            while (stack.Count > 0)
            {
                foreach (var next in _states[stack.Pop()].Epsilon)
                {
                    if (states.Add(next))
                    {
                        stack.Push(next);
                    }
                }
            }

            return states;
        }

        private Fragment ParseAlternation()
        {
            var branches = new List<Fragment> { ParseSequence() };
            while (_position < _pattern.Length && _pattern[_position] == '|')
            {
                _position++;
                branches.Add(ParseSequence());
            }

            if (branches.Count == 1)
            {
                return branches[0];
            }

            var start = NewState();
            var end = NewState();
            foreach (var branch in branches)
            {
                _states[start].Epsilon.Add(branch.Start);
                _states[branch.End].Epsilon.Add(end);
            }

            return new Fragment(start, end);
        }

        private Fragment ParseSequence()
        {
            var start = NewState();
            var end = start;
            while (_position < _pattern.Length && _pattern[_position] != '|' && _pattern[_position] != ')')
            {
                var atomStart = _position;
                var atom = ParseAtom();
                if (atom == null)
                {
                    continue;
                }

                var atomEnd = _position;
                var piece = ParseQuantifier(atom.Value, atomStart, atomEnd);
                _states[end].Epsilon.Add(piece.Start);
                end = piece.End;
            }

            return new Fragment(start, end);
        }

        /// <summary>Reads one atom; anchors give null.</summary>
        private Fragment? ParseAtom()
        {
            var c = _pattern[_position];
            switch (c)
            {
                case '^':
                case '$':
                    _position++;
                    return null;
                case '(':
                    _position++;
                    if (_position + 1 < _pattern.Length && _pattern[_position] == '?' && _pattern[_position + 1] == ':')
                    {
                        _position += 2;
                    }
                    else if (_position < _pattern.Length && _pattern[_position] == '?')
                    {
                        throw new ArgumentException("Unsupported group");
                    }

                    var group = ParseAlternation();
                    Expect(')');
                    return group;
                case '[':
                    var end = SetEnd(_position);
                    var set = _pattern.Substring(_position, end - _position + 1);
                    _position = end + 1;
                    return Char(CharTest(set));
                case '.':
                    _position++;
                    return Char(ch => ch != '\n');
                case '\\':
                    var length = EscapeLength(_position);
                    var escape = _pattern.Substring(_position, length);
                    _position += length;
                    return Char(CharTest(escape));
                case '*':
                case '+':
                case '?':
                case '{':
                    throw new ArgumentException("Quantifier without an atom");
                default:
                    _position++;
                    return Char(ch => ch == c);
            }
        }

        private Fragment ParseQuantifier(Fragment atom, int atomStart, int atomEnd)
        {
            if (_position >= _pattern.Length)
            {
                return atom;
            }

            int min;
            int max;
            switch (_pattern[_position])
            {
                case '*': min = 0; max = -1; _position++; break;
                case '+': min = 1; max = -1; _position++; break;
                case '?': min = 0; max = 1; _position++; break;
                case '{':
                    var close = _pattern.IndexOf('}', _position);
                    if (close < 0) throw new ArgumentException("Unclosed quantifier");
                    var parts = _pattern.Substring(_position + 1, close - _position - 1).Split(',');
                    min = int.Parse(parts[0]);
                    max = parts.Length == 1 ? min : parts[1].Length == 0 ? -1 : int.Parse(parts[1]);
                    _position = close + 1;
                    break;
                default:
                    return atom;
            }

            if (_position < _pattern.Length && _pattern[_position] == '?')
            {
                _position++;
            }

            // A bound above 1000 counts as unbounded here. While typing, a text longer than that
            // bound is still let through, though .NET Regex would not match it; the whole-text
            // match in TryParse still rejects it.
            if (max > UnboundedLimit)
            {
                max = -1;
            }

            // Each repeat needs its own copy of the atom, read again from the pattern.
            var copies = new List<Fragment> { atom };
            var needed = Math.Max(min, max < 0 ? Math.Max(min, 1) : max);
            for (var i = 1; i < needed; i++)
            {
                copies.Add(Reparse(atomStart, atomEnd));
            }

            var start = NewState();
            var end = NewState();
            var current = start;
            for (var i = 0; i < copies.Count; i++)
            {
                _states[current].Epsilon.Add(copies[i].Start);
                if (i >= min)
                {
                    _states[current].Epsilon.Add(end);
                }

                current = copies[i].End;
            }

            _states[current].Epsilon.Add(end);
            if (max < 0)
            {
                var last = copies[copies.Count - 1];
                _states[last.End].Epsilon.Add(last.Start);
                if (min == 0)
                {
                    _states[start].Epsilon.Add(end);
                }
            }

            return new Fragment(start, end);
        }

        private Fragment Reparse(int atomStart, int atomEnd)
        {
            var saved = _position;
            _position = atomStart;
            var copy = ParseAtom() ?? throw new ArgumentException("Anchor with a quantifier");
            _position = atomEnd == _position ? saved : throw new ArgumentException("Atom read differently");
            return copy;
        }

        private Fragment Char(Func<char, bool> test)
        {
            var from = NewState();
            var to = NewState();
            _states[from].Test = test;
            _states[from].Next = to;
            return new Fragment(from, to);
        }

        private static Func<char, bool> CharTest(string atom)
        {
            var regex = new Regex("^" + atom + "$");
            return ch => regex.IsMatch(ch.ToString());
        }

        private int EscapeLength(int at)
        {
            if (at + 1 >= _pattern.Length) throw new ArgumentException("Trailing backslash");
            switch (_pattern[at + 1])
            {
                case 'u': return 6;
                case 'x': return 4;
                default: return 2;
            }
        }

        private int SetEnd(int start)
        {
            for (var i = start + 1; i < _pattern.Length; i++)
            {
                if (_pattern[i] == '\\') i++;
                else if (_pattern[i] == ']' && i > start + 1 && !(i == start + 2 && _pattern[start + 1] == '^')) return i;
            }

            throw new ArgumentException("Unterminated set");
        }

        private void Expect(char c)
        {
            if (_position >= _pattern.Length || _pattern[_position] != c) throw new ArgumentException("Expected " + c);
            _position++;
        }

        private int NewState()
        {
            _states.Add(new State());
            return _states.Count - 1;
        }

        private struct Fragment
        {
            public Fragment(int start, int end)
            {
                Start = start;
                End = end;
            }

            public int Start { get; }

            public int End { get; }
        }

        private class State
        {
            public readonly List<int> Epsilon = new List<int>();
            public Func<char, bool> Test;
            public int Next;
        }
    }
}
