// Stand-in for System.Management (WMI), which Mono does not implement: see WmiRepository.cs.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Management
{
    /// <summary>
    /// The WQL data query the callers use: SELECT * | Prop, ... FROM Class [WHERE condition], the condition made of
    /// Prop op value (=, &lt;&gt;, !=, &lt;, &gt;, &lt;=, &gt;=, LIKE with % and _), IS [NOT] NULL, NOT, AND, OR and parentheses;
    /// strings compare without case, as in WMI.
    /// </summary>
    internal class WqlQuery
    {
        private readonly List<string> _tokens = new List<string>();
        private readonly List<string> _selected = new List<string>();
        private readonly int _whereAt;
        private int _position;

        public string ClassName { get; private set; }

        public WqlQuery(string text)
        {
            Tokenize(text ?? string.Empty);
            _position = 0;
            if (!Accept("SELECT"))
            {
                throw Invalid(text);
            }
            while (!Accept("FROM"))
            {
                if (Peek() == null)
                {
                    throw Invalid(text);
                }
                string token = _tokens[_position++];
                if (token != ",")
                {
                    _selected.Add(token);
                }
            }
            ClassName = Peek() ?? throw Invalid(text);
            _position++;
            _whereAt = Accept("WHERE") ? _position : -1;
            if (_whereAt < 0 && Peek() != null)
            {
                throw Invalid(text);
            }
        }

        public bool Matches(ManagementBaseObject item)
        {
            if (_whereAt < 0)
            {
                return true;
            }
            _position = _whereAt;
            bool result = Or(item);
            if (Peek() != null)
            {
                throw Invalid(string.Join(" ", _tokens));
            }
            return result;
        }

        /// <summary>Keeps only the selected properties (and the keys) of a found instance.</summary>
        public void Select(ManagementBaseObject item)
        {
            if (_selected.Contains("*"))
            {
                return;
            }
            foreach (string name in _selected.Where(n => item.Properties.Find(n) == null))
            {
                throw new ManagementException(ManagementStatus.InvalidQuery, "Invalid query: no property " + name);
            }
            foreach (PropertyData property in item.Properties.Cast<PropertyData>().ToList())
            {
                if (!property.Qualifiers.Has("Key") && !_selected.Any(n => WmiRepository.Same(n, property.Name)))
                {
                    item.Properties.Remove(property.Name);
                }
            }
        }

        private bool Or(ManagementBaseObject item)
        {
            bool result = And(item);
            while (Accept("OR"))
            {
                result = And(item) | result;
            }
            return result;
        }

        private bool And(ManagementBaseObject item)
        {
            bool result = Not(item);
            while (Accept("AND"))
            {
                result = Not(item) & result;
            }
            return result;
        }

        private bool Not(ManagementBaseObject item)
        {
            if (Accept("NOT"))
            {
                return !Not(item);
            }
            if (Accept("("))
            {
                bool result = Or(item);
                Expect(")");
                return result;
            }
            string name = Next();
            PropertyData property = item.Properties.Find(name);
            if (property == null)
            {
                throw new ManagementException(ManagementStatus.InvalidQuery, "Invalid query: no property " + name);
            }
            object value = property.Value;
            if (Accept("IS"))
            {
                bool not = Accept("NOT");
                Expect("NULL");
                return (value == null) != not;
            }
            string op = Next().ToUpperInvariant();
            string literal = Next();
            if (value == null)
            {
                return false;
            }
            if (op == "LIKE")
            {
                string pattern = "^" + Regex.Escape(Text(literal)).Replace("%", ".*").Replace("_", ".") + "$";
                return Regex.IsMatch(Convert.ToString(value, CultureInfo.InvariantCulture), pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            }
            int compared = Compare(value, literal);
            switch (op)
            {
                case "=": return compared == 0;
                case "<>":
                case "!=": return compared != 0;
                case "<": return compared < 0;
                case ">": return compared > 0;
                case "<=": return compared <= 0;
                case ">=": return compared >= 0;
                default: throw new ManagementException(ManagementStatus.InvalidQuery, "Invalid query: operator " + op);
            }
        }

        private static int Compare(object value, string literal)
        {
            string text = Text(literal);
            if (value is bool)
            {
                return ((bool)value).CompareTo(bool.Parse(text));
            }
            decimal number;
            if (!(value is string) && decimal.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out number))
            {
                return Convert.ToDecimal(value, CultureInfo.InvariantCulture).CompareTo(number);
            }
            return string.Compare(Convert.ToString(value, CultureInfo.InvariantCulture), text, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>A literal's text: a quoted string without its quotes and escapes, else the word itself.</summary>
        private static string Text(string literal)
        {
            if (literal.Length >= 2 && (literal[0] == '\'' || literal[0] == '"'))
            {
                return Regex.Replace(literal.Substring(1, literal.Length - 2), @"\\(.)", "$1");
            }
            return literal;
        }

        private void Tokenize(string text)
        {
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (c == '\'' || c == '"')
                {
                    var token = new StringBuilder().Append(c);
                    for (i++; i < text.Length && text[i] != c; i++)
                    {
                        if (text[i] == '\\' && i + 1 < text.Length)
                        {
                            token.Append(text[i++]);
                        }
                        token.Append(text[i]);
                    }
                    _tokens.Add(token.Append(c).ToString());
                    i++;
                }
                else if ("<>!=".IndexOf(c) >= 0)
                {
                    int length = i + 1 < text.Length && "<>=".IndexOf(text[i + 1]) >= 0 ? 2 : 1;
                    _tokens.Add(text.Substring(i, length));
                    i += length;
                }
                else if ("(),*".IndexOf(c) >= 0)
                {
                    _tokens.Add(c.ToString());
                    i++;
                }
                else
                {
                    int start = i;
                    while (i < text.Length && !char.IsWhiteSpace(text[i]) && "'\"<>!=(),".IndexOf(text[i]) < 0)
                    {
                        i++;
                    }
                    _tokens.Add(text.Substring(start, i - start));
                }
            }
        }

        private string Peek()
        {
            return _position < _tokens.Count ? _tokens[_position] : null;
        }

        private string Next()
        {
            return Peek() != null ? _tokens[_position++] : throw Invalid(string.Join(" ", _tokens));
        }

        private bool Accept(string word)
        {
            if (Peek() != null && WmiRepository.Same(Peek(), word))
            {
                _position++;
                return true;
            }
            return false;
        }

        private void Expect(string word)
        {
            if (!Accept(word))
            {
                throw Invalid(string.Join(" ", _tokens));
            }
        }

        private static ManagementException Invalid(string text)
        {
            return new ManagementException(ManagementStatus.InvalidQuery, "Invalid query: " + text);
        }
    }
}
