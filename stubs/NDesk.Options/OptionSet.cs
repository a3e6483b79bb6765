// Stand-in for NDesk.Options.OptionSet: the option parser is Mono.Options'; this class only gives it
// the NDesk name and reports bad arguments as NDesk.Options.OptionException.
using System.Collections.Generic;

namespace NDesk.Options
{
    public class OptionSet : Mono.Options.OptionSet
    {
        public new List<string> Parse(IEnumerable<string> arguments)
        {
            try
            {
                return base.Parse(arguments);
            }
            catch (Mono.Options.OptionException e)
            {
                throw new OptionException(e.Message, e.OptionName, e);
            }
        }
    }
}
