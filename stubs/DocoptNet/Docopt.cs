// Stand-in for the docopt.net package, which no registry here serves: a small docopt parser with
// only the members CommandLineArgumentHandler calls. It reads the usage text itself (pattern lines
// under "Usage:", options under "Options:", ( a | b ) alternatives and [ ... ] optional groups).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace DocoptNet
{
    /// <summary>Thrown for --help and --version; its message is the text to print.</summary>
    public class DocoptExitException : Exception
    {
        public DocoptExitException(string message) : base(message) { }
    }

    /// <summary>Thrown for a command line that fits no pattern; its message is the usage.</summary>
    public class DocoptInputErrorException : Exception
    {
        public DocoptInputErrorException(string message) : base(message) { }
    }

    public class ValueObject
    {
        public ValueObject(object value) { Value = value; }

        public object Value { get; }

        public bool IsTrue => Value is bool b && b;

        public override string ToString() => Value?.ToString() ?? string.Empty;
    }

    public class Docopt
    {
        private abstract class Node { }
        private sealed class Leaf : Node { public string Name; }
        private sealed class Group : Node { public bool Optional; public List<List<Node>> Alternatives = new List<List<Node>>(); }

        private sealed class OptionSpec { public string Name; public List<string> Aliases = new List<string>(); public bool TakesArgument; }

        public IDictionary<string, ValueObject> Apply(string doc, ICollection<string> argv, bool help = true, object version = null, bool optionsFirst = false, bool exit = false)
        {
            List<OptionSpec> specs = ParseOptions(doc);
            List<string> usageLines = Section(doc, "usage:");
            string usage = "Usage:" + Environment.NewLine + string.Join(Environment.NewLine, usageLines);
            var pattern = new Group();
            foreach (string line in usageLines)
            {
                var tokens = Tokenize(line).Skip(1).ToList(); // the first word is the program name
                int pos = 0;
                pattern.Alternatives.Add(ParseSequence(tokens, ref pos, specs));
            }

            List<KeyValuePair<string, string>> given = ParseArgv(argv, specs, usage);
            if (help && given.Any(g => g.Key == "--help"))
                throw new DocoptExitException(doc.Trim());
            if (version != null && given.Any(g => g.Key == "--version"))
                throw new DocoptExitException(version.ToString());

            var found = Match(new List<Node> { pattern }, 0, given, new List<KeyValuePair<string, string>>());
            if (found == null)
                throw new DocoptInputErrorException(usage);

            var result = new Dictionary<string, ValueObject>();
            foreach (OptionSpec spec in specs)
                result[spec.Name] = new ValueObject(spec.TakesArgument ? null : (object)false);
            foreach (var pair in found)
                result[pair.Key] = new ValueObject(pair.Value ?? (object)true);
            return result;
        }

        /// <summary>The lines after a heading, up to the first blank line.</summary>
        private static List<string> Section(string doc, string heading)
        {
            var lines = doc.Replace("\r", string.Empty).Split('\n').ToList();
            // docopt finds "usage:" case-insensitively inside a line, so "Usage: prog --x" on one
            // line works there. In this stub the heading must stand alone on its line, with the
            // patterns on the lines that follow, or ArgumentException is thrown. The same applies
            // to the Options: section.
            int start = lines.FindIndex(l => l.Trim().Equals(heading, StringComparison.OrdinalIgnoreCase));
            if (start < 0)
                throw new ArgumentException("No '" + heading + "' section in the usage text");
            return lines.Skip(start + 1).TakeWhile(l => l.Trim().Length > 0).ToList();
        }

        /// <summary>
        /// Each option line names its aliases before the description (after two spaces, as docopt
        /// reads it); a word that is not an option name means the option takes an argument.
        /// </summary>
        private static List<OptionSpec> ParseOptions(string doc)
        {
            var specs = new List<OptionSpec>();
            foreach (string line in Section(doc, "options:").Select(l => l.Trim()).Where(l => l.StartsWith("-")))
            {
                string names = Regex.Split(line, " {2,}")[0];
                var spec = new OptionSpec();
                foreach (string word in names.Split(new[] { ' ', ',', '=' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (word.StartsWith("-")) spec.Aliases.Add(word);
                    else spec.TakesArgument = true;
                }
                spec.Name = spec.Aliases.FirstOrDefault(a => a.StartsWith("--")) ?? spec.Aliases[0];
                specs.Add(spec);
            }
            return specs;
        }

        private static IEnumerable<string> Tokenize(string line)
        {
            return Regex.Replace(line, @"([\[\]\(\)\|])", " $1 ").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static OptionSpec Find(List<OptionSpec> specs, string name)
        {
            return specs.FirstOrDefault(s => s.Aliases.Contains(name));
        }

        /// <summary>Reads tokens up to a closing bracket; '|' splits them into alternatives.</summary>
        private static List<Node> ParseSequence(List<string> tokens, ref int pos, List<OptionSpec> specs)
        {
            var group = new Group();
            var current = new List<Node>();
            group.Alternatives.Add(current);
            while (pos < tokens.Count)
            {
                string token = tokens[pos++];
                if (token == ")" || token == "]")
                    break;
                if (token == "|")
                {
                    current = new List<Node>();
                    group.Alternatives.Add(current);
                }
                else if (token == "(" || token == "[")
                {
                    var inner = new Group { Optional = token == "[" };
                    var innerSequence = ParseSequence(tokens, ref pos, specs);
                    inner.Alternatives = ((Group)innerSequence[0]).Alternatives;
                    current.Add(inner);
                }
                else if (token.StartsWith("-"))
                {
                    OptionSpec spec = Find(specs, token);
                    if (spec == null)
                        spec = new OptionSpec { Name = token, Aliases = { token }, TakesArgument = pos < tokens.Count && tokens[pos].StartsWith("<") };
                    if (spec.TakesArgument && pos < tokens.Count && tokens[pos].StartsWith("<"))
                        pos++;
                    current.Add(new Leaf { Name = spec.Name });
                }
                else
                {
                    // docopt accepts positional <arguments>, commands and the [options] shortcut
                    // in usage patterns; this stub throws ArgumentException for any of them.
                    throw new ArgumentException("Unsupported usage element '" + token + "'");
                }
            }
            return new List<Node> { group };
        }

        private static List<KeyValuePair<string, string>> ParseArgv(ICollection<string> argv, List<OptionSpec> specs, string usage)
        {
            var given = new List<KeyValuePair<string, string>>();
            var args = argv.ToList();
            for (int i = 0; i < args.Count; i++)
            {
                string arg = args[i], value = null;
                int equals = arg.IndexOf('=');
                if (arg.StartsWith("--") && equals > 0)
                {
                    value = arg.Substring(equals + 1);
                    arg = arg.Substring(0, equals);
                }
                // docopt also accepts an unambiguous prefix of a long option, stacked short
                // options such as -ab, and positional words. In this stub every word must be an
                // exact alias or an option's value, and anything else raises
                // DocoptInputErrorException.
                OptionSpec spec = arg.StartsWith("-") ? Find(specs, arg) : null;
                if (spec == null)
                    throw new DocoptInputErrorException(usage);
                if (spec.TakesArgument && value == null)
                {
                    if (++i >= args.Count)
                        throw new DocoptInputErrorException(usage);
                    value = args[i];
                }
                else if (!spec.TakesArgument && value != null)
                {
                    throw new DocoptInputErrorException(usage);
                }
                given.Add(new KeyValuePair<string, string>(spec.Name, value));
            }
            return given;
        }

        /// <summary>
        /// Matches nodes[index..] against what is left of the command line; returns what matched
        /// when the whole command line is used up, else null. Options match wherever they stand.
        /// </summary>
        private static List<KeyValuePair<string, string>> Match(List<Node> nodes, int index, List<KeyValuePair<string, string>> left, List<KeyValuePair<string, string>> taken)
        {
            if (index == nodes.Count)
                return left.Count == 0 ? taken : null;
            Node node = nodes[index];
            if (node is Leaf leaf)
            {
                int at = left.FindIndex(g => g.Key == leaf.Name);
                if (at < 0)
                    return null;
                var rest = new List<KeyValuePair<string, string>>(left);
                rest.RemoveAt(at);
                return Match(nodes, index + 1, rest, new List<KeyValuePair<string, string>>(taken) { left[at] });
            }
            var group = (Group)node;
            foreach (List<Node> alternative in group.Alternatives)
            {
                var found = Match(alternative.Concat(nodes.Skip(index + 1)).ToList(), 0, left, taken);
                if (found != null)
                    return found;
            }
            return group.Optional ? Match(nodes, index + 1, left, taken) : null;
        }
    }
}
