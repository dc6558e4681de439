// Stands in for the analyzer platform: the SCPI command tree and the remote port that feeds it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Keysight.SA.Data;
using Agilent.SA.Controls;

namespace Keysight.Ccl.Api.UI.Scpi
{
    /// <summary>
    /// Runs a command from its answer function: the header's numeric suffix (1 when left out) and
    /// the argument text in, the answer line out (null for none).
    /// </summary>
    public delegate string ScpiHandler(int suffix, string argument);

    /// <summary>
    /// The registered SCPI headers. A path such as "[:SENSe]:POWer[:RF]:PCENter" matches each
    /// mnemonic by its short form (the capitals) or its long form, in any case; parts in [...] and a
    /// leading colon may be left out, and "&lt;n&gt;" takes a numeric suffix.
    /// </summary>
    public class ScpiTree
    {
        readonly List<KeyValuePair<Regex, ScpiHandler>> m_commands = new List<KeyValuePair<Regex, ScpiHandler>>();

        public void Add(string path, ScpiHandler handler)
        {
            if (!path.StartsWith(":") && !path.StartsWith("[:"))
            {
                path = path.StartsWith("[") ? "[:" + path.Substring(1) : ":" + path;
            }
            var pattern = new StringBuilder("^");
            foreach (Match token in Regex.Matches(path, @"<n>|\w+|."))
            {
                string text = token.Value;
                if (text == "[") pattern.Append("(?:");
                else if (text == "]") pattern.Append(")?");
                else if (text == "<n>") pattern.Append(@"(\d*)");
                else if (char.IsLetterOrDigit(text[0]))
                {
                    string shortForm = new string(text.Where(c => !char.IsLower(c)).ToArray());
                    pattern.Append("(?:" + text.ToUpperInvariant() + "|" + shortForm + ")");
                }
                else pattern.Append(Regex.Escape(text));
            }
            m_commands.Add(new KeyValuePair<Regex, ScpiHandler>(new Regex(pattern + "$", RegexOptions.IgnoreCase), handler));
        }

        /// <summary>Adds every command of another tree.</summary>
        public void Add(ScpiTree other) { m_commands.AddRange(other.m_commands); }

        /// <summary>Runs one command line; its answer or error is one line on standard output.</summary>
        public void Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0) return;
            int space = line.IndexOf(' ');
            string header = space < 0 ? line : line.Substring(0, space);
            string argument = space < 0 ? "" : line.Substring(space + 1).Trim();
            if (!header.StartsWith(":")) header = ":" + header;

            foreach (var command in m_commands)
            {
                Match match = command.Key.Match(header);
                if (!match.Success) continue;
                string suffix = match.Groups.Count > 1 ? match.Groups[1].Value : "";
                string answer;
                try
                {
                    answer = command.Value(suffix.Length > 0 ? int.Parse(suffix, CultureInfo.InvariantCulture) : 1, argument);
                }
                catch (Exception e)
                {
                    answer = "-200,\"Execution error; " + e.Message + "\"";
                }
                if (answer != null) Console.WriteLine(answer);
                return;
            }
            Console.WriteLine("-113,\"Undefined header\"");
        }

        /// <summary>
        /// The remote port: each line on standard input is one command, run on the form's thread.
        /// End of input stops reading and leaves the form open.
        /// </summary>
        public void Listen(Control owner)
        {
            var reader = new System.Threading.Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null && !owner.IsDisposed)
                {
                    string command = line;
                    owner.Invoke(new MethodInvoker(() => Execute(command)));
                }
            });
            reader.IsBackground = true;
            reader.Start();
        }
    }

    /// <summary>Ties parameters and actions to SCPI headers.</summary>
    public class ScpiExtender : ScpiTree
    {
        public void SetImmediateActionCommand(ImmediateAction action, string path)
        {
            Add(path, (suffix, argument) => { action.Execute(); return null; });
        }

        public void SetScpiCommand(IParameter parameter, string path)
        {
            Add(path, (suffix, argument) => { parameter.ScpiValue = argument; return null; });
        }

        public void SetScpiQuery(IParameter parameter, string path)
        {
            Add(path, (suffix, argument) => parameter.ScpiValue);
        }

        public void SetScpiAlias(IParameter parameter, string path, bool command, bool query)
        {
            if (command) SetScpiCommand(parameter, path);
            if (query) SetScpiQuery(parameter, path + "?");
        }
    }
}

namespace Agilent.SA.Controls
{
    /// <summary>An action without a value; running it calls CallbackDelegate.</summary>
    public class ImmediateAction
    {
        public MethodInvoker CallbackDelegate { get; set; }

        public void Execute() { CallbackDelegate?.Invoke(); }
    }
}
