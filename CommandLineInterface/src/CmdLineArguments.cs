using System.Collections.Generic;

namespace CommandLineInterface
{
    /// <summary>
    /// The command line's arguments: each is "-name", followed by its value when it takes one.
    /// </summary>
    public class CmdLineArguments
    {
        public class Exception : System.Exception
        {
            public Exception(string message) : base(message)
            {
            }
        }

        private class Arg
        {
            public bool HasValue;
            public bool Mandatory;
            public bool Selected;
            public string Value;
        }

        private readonly Dictionary<string, Arg> _args = new Dictionary<string, Arg>();

        public void AddArg(string name, bool hasValue, bool mandatory)
        {
            _args[name] = new Arg { HasValue = hasValue, Mandatory = mandatory };
        }

        public void Parse(string[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                string name = args[i].TrimStart('-', '/');
                Arg arg;
                if (!(args[i].StartsWith("-") || args[i].StartsWith("/")) || !_args.TryGetValue(name, out arg))
                {
                    throw new Exception(string.Format("Unknown argument: {0}", args[i]));
                }
                arg.Selected = true;
                if (arg.HasValue)
                {
                    if (++i >= args.Length)
                    {
                        throw new Exception(string.Format("-{0} needs a value", name));
                    }
                    arg.Value = args[i];
                }
            }
            foreach (KeyValuePair<string, Arg> arg in _args)
            {
                if (arg.Value.Mandatory && !arg.Value.Selected)
                {
                    throw new Exception(string.Format("-{0} is missing", arg.Key));
                }
            }
        }

        public bool Selected(string name)
        {
            return _args.TryGetValue(name, out Arg arg) && arg.Selected;
        }

        public string this[string name]
        {
            get { return _args.TryGetValue(name, out Arg arg) ? arg.Value : null; }
        }
    }
}
