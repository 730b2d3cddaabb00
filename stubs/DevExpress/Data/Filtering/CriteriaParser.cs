// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace DevExpress.Data.Filtering
{
    /// <summary>
    /// Reads the text form of a condition. Keywords ignore case; "Or" binds weaker than "And",
    /// which binds weaker than "Not" and the comparisons.
    /// </summary>
    internal class CriteriaParser
    {
        private readonly string _text;
        private int _position;

        public CriteriaParser(string text)
        {
            _text = text;
        }

        public CriteriaOperator ParseAll()
        {
            var result = ParseOr();
            SkipSpaces();
            if (_position < _text.Length)
            {
                throw Error("Unexpected text");
            }

            return result;
        }

        private CriteriaOperator ParseOr()
        {
            var operands = new List<CriteriaOperator> { ParseAnd() };
            while (TakeKeyword("Or") || TakeSymbol("||"))
            {
                operands.Add(ParseAnd());
            }

            return operands.Count == 1 ? operands[0] : new GroupOperator(GroupOperatorType.Or, operands.ToArray());
        }

        private CriteriaOperator ParseAnd()
        {
            var operands = new List<CriteriaOperator> { ParseNot() };
            while (TakeKeyword("And") || TakeSymbol("&&"))
            {
                operands.Add(ParseNot());
            }

            return operands.Count == 1 ? operands[0] : new GroupOperator(GroupOperatorType.And, operands.ToArray());
        }

        private CriteriaOperator ParseNot()
        {
            if (TakeKeyword("Not") || TakeSymbol("!"))
            {
                return new UnaryOperator(UnaryOperatorType.Not, ParseNot());
            }

            return ParseComparison();
        }

        private CriteriaOperator ParseComparison()
        {
            var left = ParsePrimary();
            foreach (var (symbol, type) in new[]
                     {
                         ("<>", BinaryOperatorType.NotEqual), ("!=", BinaryOperatorType.NotEqual), ("<=", BinaryOperatorType.LessOrEqual),
                         (">=", BinaryOperatorType.GreaterOrEqual), ("==", BinaryOperatorType.Equal), ("=", BinaryOperatorType.Equal),
                         ("<", BinaryOperatorType.Less), (">", BinaryOperatorType.Greater)
                     })
            {
                if (TakeSymbol(symbol))
                {
                    return new BinaryOperator(left, ParsePrimary(), type);
                }
            }

            if (TakeKeyword("Like"))
            {
                return new BinaryOperator(left, ParsePrimary(), BinaryOperatorType.Like);
            }

            if (TakeKeyword("Between"))
            {
                Expect("(");
                var begin = ParsePrimary();
                Expect(",");
                var end = ParsePrimary();
                Expect(")");
                return new BetweenOperator(left, begin, end);
            }

            if (TakeKeyword("In"))
            {
                Expect("(");
                var values = new List<CriteriaOperator> { ParsePrimary() };
                while (TakeSymbol(","))
                {
                    values.Add(ParsePrimary());
                }

                Expect(")");
                return new InOperator(left, values.ToArray());
            }

            if (TakeKeyword("Is"))
            {
                var not = TakeKeyword("Not");
                if (!TakeKeyword("Null"))
                {
                    throw Error("Null expected");
                }

                var isNull = new UnaryOperator(UnaryOperatorType.IsNull, left);
                return not ? new UnaryOperator(UnaryOperatorType.Not, isNull) : (CriteriaOperator)isNull;
            }

            return left;
        }

        private CriteriaOperator ParsePrimary()
        {
            SkipSpaces();
            if (_position >= _text.Length)
            {
                throw Error("Operand expected");
            }

            var c = _text[_position];
            if (c == '(')
            {
                _position++;
                var inner = ParseOr();
                Expect(")");
                return inner;
            }

            if (c == '[')
            {
                var end = _text.IndexOf(']', _position);
                if (end < 0)
                {
                    throw Error("] expected");
                }

                var name = _text.Substring(_position + 1, end - _position - 1);
                _position = end + 1;
                return new OperandProperty(name);
            }

            if (c == '\'')
            {
                return new OperandValue(ReadString());
            }

            if (c == '#')
            {
                var end = _text.IndexOf('#', _position + 1);
                if (end < 0)
                {
                    throw Error("# expected");
                }

                var date = DateTime.Parse(_text.Substring(_position + 1, end - _position - 1), CultureInfo.InvariantCulture);
                _position = end + 1;
                return new OperandValue(date);
            }

            if (char.IsDigit(c) || c == '.' || (c == '-' && _position + 1 < _text.Length && (char.IsDigit(_text[_position + 1]) || _text[_position + 1] == '.')))
            {
                return new OperandValue(ReadNumber());
            }

            if (char.IsLetter(c) || c == '_')
            {
                var start = _position;
                while (_position < _text.Length && (char.IsLetterOrDigit(_text[_position]) || _text[_position] == '_'))
                {
                    _position++;
                }

                var word = _text.Substring(start, _position - start);
                if (IsWord(word, "True")) return new OperandValue(true);
                if (IsWord(word, "False")) return new OperandValue(false);
                if (IsWord(word, "Null")) return new OperandValue(null);
                // Only the names in FunctionOperatorType (Contains and StartsWith) read as
                // functions in this stub. Any other name before "(" becomes a property, and the
                // "(" then fails as unexpected text, whereas DevExpress parses its whole function
                // set, such as Upper or Len.
                if (Enum.TryParse(word, true, out FunctionOperatorType function) && TakeSymbol("("))
                {
                    var operands = new List<CriteriaOperator>();
                    if (!TakeSymbol(")"))
                    {
                        operands.Add(ParseOr());
                        while (TakeSymbol(","))
                        {
                            operands.Add(ParseOr());
                        }

                        Expect(")");
                    }

                    return new FunctionOperator(function, operands.ToArray());
                }

                if (IsWord(word, "IsNull") && TakeSymbol("("))
                {
                    var operand = ParseOr();
                    Expect(")");
                    return new UnaryOperator(UnaryOperatorType.IsNull, operand);
                }

                // A bare name is a property, as "[Name]" is.
                return new OperandProperty(word);
            }

            if (c == '?')
            {
                _position++;
                return new OperandValue(null);
            }

            throw Error("Unexpected character");
        }

        private string ReadString()
        {
            var result = new StringBuilder();
            _position++;
            while (true)
            {
                if (_position >= _text.Length)
                {
                    throw Error("' expected");
                }

                var c = _text[_position++];
                if (c == '\'')
                {
                    if (_position < _text.Length && _text[_position] == '\'')
                    {
                        result.Append('\'');
                        _position++;
                        continue;
                    }

                    return result.ToString();
                }

                result.Append(c);
            }
        }

        /// <summary>A whole number reads as int or long, one with a point as decimal; a suffix m, d or f sets the type.</summary>
        private object ReadNumber()
        {
            var start = _position;
            if (_text[_position] == '-')
            {
                _position++;
            }

            while (_position < _text.Length && (char.IsDigit(_text[_position]) || _text[_position] == '.'))
            {
                _position++;
            }

            var number = _text.Substring(start, _position - start);
            var suffix = _position < _text.Length ? char.ToLowerInvariant(_text[_position]) : ' ';
            if (suffix == 'm' || suffix == 'd' || suffix == 'f')
            {
                _position++;
            }

            // The f suffix gives a double in this stub, where DevExpress reads it as a Single.
            if (suffix == 'd' || suffix == 'f')
            {
                return double.Parse(number, CultureInfo.InvariantCulture);
            }

            if (suffix != 'm' && !number.Contains("."))
            {
                return long.TryParse(number, NumberStyles.Integer, CultureInfo.InvariantCulture, out var whole) && whole >= int.MinValue && whole <= int.MaxValue
                    ? (object)(int)whole
                    : decimal.Parse(number, CultureInfo.InvariantCulture);
            }

            // A number with a point and no suffix reads as a decimal in this stub, where
            // DevExpress reads it as a Double.
            return decimal.Parse(number, NumberStyles.Number, CultureInfo.InvariantCulture);
        }

        private static bool IsWord(string word, string keyword)
        {
            return string.Equals(word, keyword, StringComparison.OrdinalIgnoreCase);
        }

        private bool TakeKeyword(string keyword)
        {
            SkipSpaces();
            var end = _position + keyword.Length;
            if (end > _text.Length || string.Compare(_text, _position, keyword, 0, keyword.Length, StringComparison.OrdinalIgnoreCase) != 0)
            {
                return false;
            }

            if (end < _text.Length && (char.IsLetterOrDigit(_text[end]) || _text[end] == '_'))
            {
                return false;
            }

            _position = end;
            return true;
        }

        private bool TakeSymbol(string symbol)
        {
            SkipSpaces();
            if (string.CompareOrdinal(_text, _position, symbol, 0, symbol.Length) != 0)
            {
                return false;
            }

            _position += symbol.Length;
            return true;
        }

        private void Expect(string symbol)
        {
            if (!TakeSymbol(symbol))
            {
                throw Error(symbol + " expected");
            }
        }

        private void SkipSpaces()
        {
            while (_position < _text.Length && char.IsWhiteSpace(_text[_position]))
            {
                _position++;
            }
        }

        /// <summary>
        /// Syntax errors come out as a FormatException in this stub, where DevExpress throws its
        /// CriteriaParserException.
        /// </summary>
        private FormatException Error(string message)
        {
            return new FormatException(message + " at position " + _position + " of the criteria \"" + _text + "\".");
        }
    }
}
