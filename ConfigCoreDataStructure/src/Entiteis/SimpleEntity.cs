/*
 * A system entity with fixed short and friendly names whose constructor adds the SUT flag to
 * whatever role the base constructor set.
 */
using System;

namespace ConfigCore.DataStructure.Entiteis
{
    [Serializable]
    public class SimpleEntity : SystemEntity
    {
        public SimpleEntity() : base()
        {
            _role = _role | EntityRole.SUT;
        }

        public override string ShortName { get { return "Simple"; } }

        public override string FriendlyName { get { return "Simple SUT (No FW)"; } }
    }
}
