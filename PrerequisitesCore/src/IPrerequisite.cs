/*
 * Contract for checks reporting whether a system entity matches or is available.
 */
using ConfigCore.DataStructure.Entiteis;

namespace Prerequisites.Core
{
    public interface IPrerequisite
    {
        bool IsMatched(SystemEntity entity);
        bool IsAvailable(SystemEntity entity);
    }
}
