/*
 * Caches one AMT instance per default-network address of an ME block, creating it through the
 * factory on first request; a later block with the same address gets the existing instance. Clear
 * empties the cache.
 */
using System;
using System.Collections.Generic;

using Intel.Manageability;
using ConfigMe.DataStructure.Blocks;
using Amt;


namespace PIRedirection
{
    public static class AmtPool
    {
        private static Dictionary<string, IAMTInstance> _amtPool = null;

        public static IAMTInstance GetInstance(MeBlock ConfigMeBlock)
        {
            if (ConfigMeBlock == null)
                throw new ArgumentNullException("ConfigMeBlock");

            // Created lazily, so Clear before any call does nothing.
            if (_amtPool == null)
                _amtPool = new Dictionary<string, IAMTInstance>();

            if (!_amtPool.ContainsKey(ConfigMeBlock.Networks.Default?.Address))
            {
                var amt = AMTInstanceFactory.CreateEX(MEBlockExtension.GetConnectionEx(ConfigMeBlock));
                _amtPool.Add(ConfigMeBlock.Networks.Default?.Address, amt);
            }

            return _amtPool[ConfigMeBlock.Networks.Default?.Address];
        }

        public static void Clear()
        {
            _amtPool?.Clear();
        }
    }
}
