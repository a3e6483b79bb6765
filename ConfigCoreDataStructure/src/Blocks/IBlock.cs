namespace ConfigCore.DataStructure.Blocks
{
    /// <summary>
    /// Marks a class as a configuration block that an entity holds; the block collection finds the
    /// blocks of an entity by this type.
    /// </summary>
    public interface IBlock
    {
    }
}
