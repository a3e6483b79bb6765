/*
 * Empty abstract root shared by every serializable configuration type here.
 */
using System;
using System.Xml.Serialization;

namespace SensorViewer.Common.Configs
{
    [Serializable]
    public abstract class Config
    {
    }
}
