/*
 * Serializable property config that holds a list of per-activity on/off entries.
 */
using System;
using System.Collections.Generic;

namespace SensorViewer.Common.Configs
{
    [Serializable]
    public class ActivityConfig : PropertyConfig
    {
        public List<SingleActivityConfig> SingleActivity { get; set; }
    }
}
