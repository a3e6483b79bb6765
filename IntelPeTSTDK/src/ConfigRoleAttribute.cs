/*
 * Marks a property with an EntityRole, which is set by the constructor and read through Role.
 */
using System;
using ConfigCore.DataStructure.Entiteis;

namespace Intel.PeTS.TDK
{
	[AttributeUsage(AttributeTargets.Property)]
    public class ConfigRoleAttribute : Attribute
    {
        public EntityRole Role { get; private set; }

        public ConfigRoleAttribute(EntityRole role)
        {
            Role = role;
        }
    }
}
