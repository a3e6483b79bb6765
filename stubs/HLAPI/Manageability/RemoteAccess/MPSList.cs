// Stand-in for the AMT High Level API (HLAPI): the MPS pairs a trigger may use, in their order of access.
using System.Collections.Generic;
using System.Linq;

namespace Intel.Manageability.RemoteAccess
{
    public class MPSList
    {
        public MPSList(params MPSPair[] pairs)
        {
            Pairs = pairs.ToList();
        }

        public List<MPSPair> Pairs { get; }
    }
}
