/*
 * Bundles a system's network, OS, platform and feature information into the block that other
 * blocks in an entity require. It has no MustIncludeBlocksInEntity attribute, so it can stand
 * alone in a collection.
 */
using System;
using System.Collections.Generic;
using ConfigCore.DataStructure.Info;

namespace ConfigCore.DataStructure.Blocks
{
    [Serializable]
    public class SystemBlock : IBlock
    {
        private NetworkSkuInfo _networkSkuData;
        private OsInfo _osInfo;
        private PlatformInfo _platf;
        private List<FeatureInfo> _features;
        /// <summary>
        /// Every member starts non-null, the feature list starts empty and CollectFWSTS starts
        /// true, so SystemEntity.Equals and IsAndroidOS have objects to read on a fresh block.
        /// </summary>
        public SystemBlock()
        {
            _osInfo = new OsInfo();
            _platf = new PlatformInfo();           
            _features = new List<FeatureInfo>();
            _networkSkuData = new NetworkSkuInfo();
            CollectFWSTS = true;

        }

        #region Info

        ///<summary>
        /// SKU Information that resides on the system
        /// </summary>
        public NetworkSkuInfo NetworkSkuData
        {
            get => _networkSkuData;
            set => _networkSkuData = value;
        }

        ///<summary>
        /// Operating system attributes Information
        /// </summary>
        public OsInfo OsData
        {
            get => _osInfo;
            set => _osInfo = value;
        }

        /// <summary>
        /// Platform attributes Information
        /// </summary>
        public PlatformInfo PlatformData
        {
            get => _platf;
            set => _platf = value;
        }

        /// <summary>
        /// Starts as an empty list, and the setter stores the given list object itself.
        /// </summary>
        public List<FeatureInfo> FeatureSelected
        {
            get => _features;
            set => _features = value;
        }

        public bool CollectFWSTS { get; set; }

        #endregion
    }
}
