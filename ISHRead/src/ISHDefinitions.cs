
/*
 * Declares ISHDefinitions, an internal class in ISHRead with no members.
 */
namespace ISHRead
{
    class ISHDefinitions
    {
    }
}
