using System;
using System.Collections.Generic;
using log4net;
using ConfigCore.DataStructure.Info;
using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataStructure.Blocks;
using System.Linq;
using System.Xml.Serialization;
using Utils.Configuration;

namespace ConfigCore.ConfigEngine
{
    /// <summary>
    ///  Internal object for handling test run configurations
    /// </summary>
    [Serializable]
    public class ConfigRepository
    {
        /// <summary>
        /// How missing data is reported; the repository starts with ThrowException.
        /// </summary>
        public enum MissingDataHandlingType
        {
            ThrowException,
            InformUser,
            Ignore,
            PromptUser
        }

        private const string VALIDATE_MESSAGE = "Validating Configuration";
        private const string VALIDATE_END_MESSAGE = "Validation has passed successfully";

        protected const string COLLECTION_PROPERTY_ERROR_MESSAGE = "Collection is empty or not define";
        protected const string PROPERY_ERROR_MESSAGE = "Entity is not defined in the current configuration";
        private static ConfigRepository _singleton;
        /// <summary>
        /// Role pairs one entity may not hold together: each client kind or console combined with
        /// the target machine role.
        /// </summary>
        private static readonly Dictionary<EntityRole, EntityRole> _invalidRoleCombination = new Dictionary<EntityRole, EntityRole> { { EntityRole.CB_CLIENT, EntityRole.SUT }, { EntityRole.EM_CLIENT, EntityRole.SUT }, { EntityRole.CONSOLE, EntityRole.SUT } };
        private static object _lock = new object();

        [XmlIgnore] protected MissingDataHandlingType _missingDataHadling;
        /// <summary>
        /// List of all the configured entities
        /// </summary>
        [XmlIgnore] private List<GenericEntity> _allEntities;
        [XmlIgnore] protected static readonly ILog DebugLog = LogManager.GetLogger(typeof(ConfigRepository));

        /// <summary>
        /// gets rid of the config instance
        /// </summary>
        private static void ResetSinglton()
        {
            _singleton = null;
        }

        /// <summary>
        /// refreshes the singleton in order to avoid stale refrences in alreadyloaded assemblies 
        /// </summary>
        public void UpdateSingleton()
        {
            // The next Instance read builds and loads a new repository from the file; existing
            // references keep the old one.
            ConfigRepository.ResetSinglton();
        }

        /// <summary>
        /// Instantiates a new ConfigRepository.
        /// </summary>
        private ConfigRepository()
        {
            _allEntities = new List<GenericEntity>();
            _missingDataHadling = MissingDataHandlingType.ThrowException;
            // Runs while the entity list is still empty, so this check finds nothing at
            // construction time.
            SetProperties();
        }

        /// <summary>
        ///  creates the config instance in a threadsafe manner
        /// </summary>
        public static ConfigRepository Instance
        {
            get
            {
                // Double-checked locking; the new instance is published only after loading, so
                // other threads never see a half-loaded one.
                if (_singleton == null)
                {
                    lock (_lock)
                    {
                        if (_singleton == null)
                        {
                            ConfigRepository createdSingleton = new ConfigRepository();
                            ConfigXmlUtils.LoadConfiguration(createdSingleton, AppConfig.SutsFile);
                            _singleton = createdSingleton;
                        }
                    }
                }

                return _singleton;
            }
        }

        /// <summary>
        /// Gets or sets the current configuration entity preferences.
        /// </summary>
        /// <exception cref="ConfigException"></exception>
        public List<GenericEntity> AllEntities
        {
            get => _allEntities;
            set
            {
                try
                {
                    _allEntities = value;
                }
                catch (Exception ex)
                {
                    throw new ConfigException(_missingDataHadling, ex.Message);
                }
            }
        }

        /// <summary>
        /// Gets or sets the current configuration missing data handeling.
        /// </summary>
        /// <exception cref="ConfigException"></exception>
        public MissingDataHandlingType MissingDataHadling
        {
            get
            {
                try
                {
                    return _missingDataHadling;
                }
                catch (Exception ex)
                {
                    throw new ConfigException(_missingDataHadling, ex.Message);
                }

            }

            set
            {
                try
                {
                    _missingDataHadling = value;
                }
                catch (Exception ex)
                {
                    throw new ConfigException(_missingDataHadling, ex.Message);
                }
            }
        }

        /// <summary>
        /// Gets all inner exception messages.
        /// </summary>
        /// <param name="e">Excetpion to unwrap.</param>
        /// <returns>String containing all errors from Excetpion with inner message</returns>
        protected static string GetAllInnerExceptionMessages(Exception e)
        {
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            // Messages are prepended, so the deepest inner exception comes first and the root
            // last; levels count from 0.
            string message = "\nRoot Exception :\n" + e.Message + ".\n\n";
            int depth = 0;
            while (e.InnerException != null)
            {
                e = e.InnerException;
                message = "Inner Exception level " + depth
                    + ":\n" + e.Message + "\n\n" + message;
                depth++;
            }

            return message;
        }

        /// <summary>
        /// Verifies the role combination
        /// </summary>
        private void VerifyRoleCombination()
        {
            // The cast throws if any entity is not a SystemEntity.
            foreach (SystemEntity Node in AllEntities)
            {
                foreach (var invalidCombination in _invalidRoleCombination)
                {
                    // Both flags of a forbidden pair must be set for the entity to be rejected.
                    if (((Node.Role & invalidCombination.Key) == invalidCombination.Key) &&
                        ((Node.Role & invalidCombination.Value) == invalidCombination.Value))
                    {
                        throw new ConfigException(_missingDataHadling, string.Format("Entity Cannot have Role type {0} and {1} at the same time",
                            invalidCombination.Key.ToString(),
                            invalidCombination.Value.ToString()));
                    }
                }
            }
        }

        /// <summary>
        ///  refreshed the block in all of the config entities
        /// </summary>
        public void RefreshBlocksCollectionOnAllEntities()
        {
            foreach (var entity in AllEntities)
            {
                entity.RefreshBlockCollection();
            }
        }

        /// <summary>
        /// iterates over all entites and checks if all the blocks relevent to them are present
        /// </summary>
        public void ValidateConfig()
        {
            DebugLog.Info(VALIDATE_MESSAGE);
            foreach (var entity in _allEntities)
            {
                // Checks each entity's blocks against the required block attributes; the first
                // failure throws.
                entity.Blocks.ValidateBlocksHierarchy();
            }

            DebugLog.Info(VALIDATE_END_MESSAGE);
        }

        /// <summary>
        /// sets the target system form the config
        /// </summary>
        public bool SetActiveSut(string uniqueName)
        {
            bool result = false;

            foreach (SystemEntity systemEntity in AllEntities.Where(entity => (entity.Role & EntityRole.SUT) != 0))
            {
                if (systemEntity != null && systemEntity.UniqueName == uniqueName)
                {
                    result = true;
                    // Every entity with the name gets the target role added; roles it had before
                    // are kept.
                    systemEntity.Role |= EntityRole.SUT;
                }
            }

            return result;
        }

        /// <summary>
        /// called in the creation of the singleton and verfies that the system is compliant
        /// </summary>
        public void SetProperties()
        {
            VerifyRoleCombination();
        }

        /// <summary>
        /// Tries to the get the entity based on the role
        /// </summary>
        public bool TryGetEntity(EntityRole role, Type entityType, out GenericEntity genericEntity)
        {
            genericEntity = null;

            // Needs a selected entity whose role overlaps the given one and whose type is the
            // given type or a subclass; null when none.
            genericEntity = AllEntities.Find(entity => (entity.Role & role ) != 0 && entity.Selected &&
                (entity.GetType().IsSubclassOf(entityType) || entityType == entity.GetType()));

            return genericEntity != null;
        }

        /// <summary>
        /// trys to get a entity that contains a spesific block type
        /// </summary>
        public bool TryGetBlock(EntityRole role , Type configBlockType , out IBlock block)
        {
            block = null;
            
            // First selected entity with the wanted role that holds the block
            GenericEntity entity = AllEntities.Find(candidate => ((candidate.Role & role ) != 0) && candidate.Selected && candidate.Blocks.IsContainsBlock(configBlockType));
            
            if(entity != null )
            {
                // The block is taken as IsContainsBlock matched it: the type or a subclass of it.
                block = entity.Blocks.Find(candidate => candidate.GetType() == configBlockType || candidate.GetType().IsSubclassOf(configBlockType));

                return block != null;

            }

            return false;
        }

        /// <summary>
        /// gets an entity by name
        /// </summary>
        public SystemEntity GetEntityByName(string name)
        {
            // An empty list passes; the result is then null.
            if (AllEntities == null)
            {
                throw new Exception("No Entity exists in the entity list");
            }

            // The cast throws if the named entity is not a SystemEntity.
            return (SystemEntity)AllEntities.Find(entity => entity.UniqueName == name);
        }

        /// <summary>
        /// changes the selected entity to the one given in the parameter
        /// </summary>
        public void ChangeSelectedEntity(EntityRole entityRole, GenericEntity selectedSut)
        {
            if (selectedSut == null)
            {
                throw new ArgumentNullException(nameof(selectedSut));
            }
            foreach (GenericEntity systemEntity in AllEntities)
            {
                // Only entities with the role are reselected, leaving at most those equal to the
                // given one.
                if ((systemEntity.Role & entityRole) != 0)
                { systemEntity.Selected = selectedSut.Equals(systemEntity); }
            }
        }

        /// <summary>
        /// changes the selected entity to the one given in the parameter
        /// </summary>
        public void ChangeSelectedEntity(GenericEntity selectedSut)
        {
            if (selectedSut == null)
            {
                throw new ArgumentNullException(nameof(selectedSut));
            }
            foreach (var systemEntity in AllEntities)
            {
                // Compares by unique name; entities sharing the name are all selected.
                systemEntity.Selected = selectedSut.UniqueName.Equals(systemEntity.UniqueName);
            }
        }

        /// <summary>
        /// gets the selected entity, or if none was selected the frist system entity defined in the system
        /// </summary>
        public GenericEntity GetSelectedOrFirstEntity(EntityRole role = EntityRole.SUT)
        {
            // Falls back to the first entity with the role; null when none has it.
            return AllEntities.Find(entity => entity.Selected && (entity.Role & role) != 0) ??
                AllEntities.Find(entity => (entity.Role & role) != 0);
        }

    }
}
