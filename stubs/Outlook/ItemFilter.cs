// Stands in for Outlook's Jet filter language, as Items.Restrict and Folder.GetTable take it:
// comparisons such as "[Start] >= '12/14/2015 10:00 AM'", "[IsRecurring] = True" or
// "[EntryID]=0000...", joined with AND, OR, NOT and parentheses. Dates are read in the current
// culture, as Outlook reads them; text compares without regard to case.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Outlook.StandIn
{
    /// <summary>A parsed filter that tells whether an item matches.</summary>
    internal abstract class ItemFilter
    {
        public abstract bool Matches(OutlookItem item);

        /// <summary>
        /// A time no matching item starts after, read from the filter's upper bounds on Start or
        /// End; null when the filter sets none.
        /// </summary>
        public abstract DateTime? UpperBound();

        public static ItemFilter And(ItemFilter left, ItemFilter right)
        {
            return new Junction(true, left, right);
        }

        public static ItemFilter Parse(string filter)
        {
            var parser = new Parser(filter);
            var result = parser.ParseOr();
            if (!parser.AtEnd)
                throw parser.Invalid();
            return result;
        }

        private class Junction : ItemFilter
        {
            private readonly bool _and;
            private readonly ItemFilter _left;
            private readonly ItemFilter _right;

            public Junction(bool and, ItemFilter left, ItemFilter right)
            {
                _and = and;
                _left = left;
                _right = right;
            }

            public override bool Matches(OutlookItem item)
            {
                return _and ? _left.Matches(item) && _right.Matches(item) : _left.Matches(item) || _right.Matches(item);
            }

            public override DateTime? UpperBound()
            {
                var left = _left.UpperBound();
                var right = _right.UpperBound();
                if (_and)
                {
                    if (left == null) return right;
                    if (right == null) return left;
                    return left < right ? left : right;
                }
                if (left == null || right == null) return null;
                return left > right ? left : right;
            }
        }

        private class Not : ItemFilter
        {
            private readonly ItemFilter _inner;

            public Not(ItemFilter inner)
            {
                _inner = inner;
            }

            public override bool Matches(OutlookItem item)
            {
                return !_inner.Matches(item);
            }

            public override DateTime? UpperBound()
            {
                return null;
            }
        }

        private class Comparison : ItemFilter
        {
            private readonly string _field;
            private readonly string _operator;
            private readonly string _literal;

            public Comparison(string field, string op, string literal)
            {
                _field = field;
                _operator = op;
                _literal = literal;
            }

            public override bool Matches(OutlookItem item)
            {
                var order = FieldComparer.CompareWithLiteral(item.GetField(_field), _literal);
                switch (_operator)
                {
                    case "=": return order == 0;
                    case "<>": return order != 0;
                    case "<": return order < 0;
                    case "<=": return order <= 0;
                    case ">": return order > 0;
                    default: return order >= 0;
                }
            }

            public override DateTime? UpperBound()
            {
                DateTime date;
                var isDateField = string.Equals(_field, "Start", StringComparison.OrdinalIgnoreCase) || string.Equals(_field, "End", StringComparison.OrdinalIgnoreCase);
                var isUpperBound = _operator == "<" || _operator == "<=" || _operator == "=";
                return isDateField && isUpperBound && DateTime.TryParse(_literal, CultureInfo.CurrentCulture, DateTimeStyles.None, out date) ? date : (DateTime?)null;
            }
        }

        /// <summary>Reads the filter text by recursive descent.</summary>
        private class Parser
        {
            private readonly string _text;
            private int _position;

            public Parser(string text)
            {
                _text = text ?? "";
            }

            public bool AtEnd
            {
                get
                {
                    SkipSpace();
                    return _position >= _text.Length;
                }
            }

            public ItemFilter ParseOr()
            {
                var left = ParseAnd();
                while (TryKeyword("OR"))
                    left = new Junction(false, left, ParseAnd());
                return left;
            }

            private ItemFilter ParseAnd()
            {
                var left = ParseFactor();
                while (TryKeyword("AND"))
                    left = new Junction(true, left, ParseFactor());
                return left;
            }

            private ItemFilter ParseFactor()
            {
                if (TryKeyword("NOT")) return new Not(ParseFactor());
                SkipSpace();
                if (Peek() == '(')
                {
                    _position++;
                    var inner = ParseOr();
                    SkipSpace();
                    if (Peek() != ')') throw Invalid();
                    _position++;
                    return inner;
                }
                if (Peek() != '[') throw Invalid();
                var close = _text.IndexOf(']', _position);
                if (close < 0) throw Invalid();
                var field = _text.Substring(_position + 1, close - _position - 1);
                _position = close + 1;
                return new Comparison(field, ReadOperator(), ReadLiteral());
            }

            private string ReadOperator()
            {
                SkipSpace();
                foreach (var op in new[] { "<>", "<=", ">=", "=", "<", ">" })
                    if (string.CompareOrdinal(_text, _position, op, 0, op.Length) == 0)
                    {
                        _position += op.Length;
                        return op;
                    }
                throw Invalid();
            }

            private string ReadLiteral()
            {
                SkipSpace();
                var quote = Peek();
                if (quote == '\'' || quote == '"')
                {
                    var literal = new StringBuilder();
                    _position++;
                    while (_position < _text.Length)
                    {
                        var c = _text[_position++];
                        if (c != quote)
                        {
                            literal.Append(c);
                        }
                        else if (Peek() == quote)
                        {
                            // A doubled quote stands for one quote.
                            literal.Append(c);
                            _position++;
                        }
                        else
                        {
                            return literal.ToString();
                        }
                    }
                    throw Invalid();
                }
                var start = _position;
                while (_position < _text.Length && !char.IsWhiteSpace(_text[_position]) && _text[_position] != ')')
                    _position++;
                if (start == _position) throw Invalid();
                return _text.Substring(start, _position - start);
            }

            private bool TryKeyword(string keyword)
            {
                SkipSpace();
                var end = _position + keyword.Length;
                if (end > _text.Length || string.Compare(_text, _position, keyword, 0, keyword.Length, StringComparison.OrdinalIgnoreCase) != 0)
                    return false;
                if (end < _text.Length && char.IsLetterOrDigit(_text[end]))
                    return false;
                _position = end;
                return true;
            }

            private char Peek()
            {
                return _position < _text.Length ? _text[_position] : '\0';
            }

            private void SkipSpace()
            {
                while (_position < _text.Length && char.IsWhiteSpace(_text[_position]))
                    _position++;
            }

            public COMException Invalid()
            {
                return new COMException("Cannot parse condition. Error at \"" + _text.Substring(Math.Min(_position, _text.Length)) + "\".");
            }
        }
    }

    /// <summary>Orders property values as Restrict and Sort do.</summary>
    internal class FieldComparer : IComparer<object>
    {
        public static readonly FieldComparer Instance = new FieldComparer();

        public int Compare(object x, object y)
        {
            if (x == null || y == null) return (x == null ? 0 : 1) - (y == null ? 0 : 1);
            if (x is string || y is string)
                return string.Compare(Convert.ToString(x), Convert.ToString(y), StringComparison.CurrentCultureIgnoreCase);
            if (x is Enum || x is bool)
                return Convert.ToInt32(x).CompareTo(Convert.ToInt32(y));
            return ((IComparable)x).CompareTo(y);
        }

        /// <summary>Compares a property value with a filter literal read as the value's type.</summary>
        public static int CompareWithLiteral(object value, string literal)
        {
            if (value is DateTime)
            {
                var date = OutlookAppointmentItem.ToMinute(DateTime.Parse(literal, CultureInfo.CurrentCulture));
                return ((DateTime)value).CompareTo(date);
            }
            if (value is bool)
            {
                var flag = literal.Equals("True", StringComparison.OrdinalIgnoreCase) || literal.Equals("Yes", StringComparison.OrdinalIgnoreCase)
                    || literal.Equals("On", StringComparison.OrdinalIgnoreCase) || literal == "1" || literal == "-1";
                return ((bool)value).CompareTo(flag);
            }
            if (value is Enum)
            {
                int number;
                var literalNumber = int.TryParse(literal, out number) ? number : Convert.ToInt32(Enum.Parse(value.GetType(), literal, true));
                return Convert.ToInt32(value).CompareTo(literalNumber);
            }
            if (value is int || value is double)
                return Convert.ToDouble(value).CompareTo(double.Parse(literal, CultureInfo.CurrentCulture));
            return string.Compare(Convert.ToString(value) ?? "", literal, StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
