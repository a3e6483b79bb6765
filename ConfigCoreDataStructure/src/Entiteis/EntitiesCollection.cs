/*
 * Holds entities and can fill itself by name from the repository given to its constructor, picking
 * system entities whose UniqueName matches; Add(string) reads that repository, so it needs an
 * instance built with one.
 */
using System;
using System.Collections.Generic;
using ConfigCore.DataStructure.Blocks;
using ConfigCore.ConfigEngine;

namespace ConfigCore.DataStructure.Entiteis
{
    [Serializable]
    public class EntitiesCollection : List<GenericEntity>
    {
        private readonly ConfigRepository _configCore;

        public EntitiesCollection(ConfigRepository myConfigCore)
        {
            _configCore = myConfigCore;
        }

        public EntitiesCollection()
        {
            _configCore = null;
        }

        /// <summary>
        /// Every match is appended, including entities already in the list, and true means at least
        /// one was appended. An entity counts only if its blocks include a SystemBlock and it is
        /// also a SystemEntity.
        /// </summary>
        public bool Add(string uniuqeName)
        {
            bool wasAdded = false;

            foreach (var entity in _configCore.AllEntities)
            {
                if (entity.Blocks.IsContainsBlock(typeof(SystemBlock)))
                {
                    var sys = entity as SystemEntity;
                    if (sys != null && sys.UniqueName == uniuqeName)
                    {
                        wasAdded = true;
                        base.Add(entity);
                    }
                }
            }
            return wasAdded;
        }
    }
}
