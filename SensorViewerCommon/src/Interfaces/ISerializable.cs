#region Usings

using SensorViewer.Common.Configs;

#endregion
namespace SensorViewer.Common.Interfaces
{
    /// <summary>
    /// Saves an object's settings to a config node and restores them from one.
    /// </summary>
    public interface ISerializable
    {
        Config Serialize();
        void Deserialize(Config config);
    }
}
