using System.Collections.Generic;
using ixvotec;
using Xunit;

namespace Tests.Ixvotec
{
    public class IxvotecTests
    {
        [Fact]
        public void MessagesReachTheEventOfTheirType()
        {
            var hub = new ixvotec.ixvotec();
            var seen = new List<string>();
            hub.Wtinfo += s => seen.Add("info " + s);
            hub.Wterror += s => seen.Add("error " + s);
            hub.Wtwarning += s => seen.Add("warning " + s);

            hub.wtmessage("step {0} of {1}", MessageType.Info, 2, 5);
            hub.wtmessage("no {braces} formatted", MessageType.Error);
            hub.wtmessage("dropped", MessageType.Debug);
            hub.wtmessage("ignored", (MessageType)7);

            Assert.Equal(new[] { "info step 2 of 5", "error no {braces} formatted" }, seen);
        }
    }
}
