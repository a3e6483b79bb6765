/*
 * Serializable holder pairing a prerequisite name with a selection flag; a new instance starts
 * with an empty name and unselected.
 */
using System;

namespace ConfigCore.DataStructure.Info
{
    [Serializable]
    public class FeatureInfo
    {
        #region Members
        private string _PrerequisitName;  
        private bool _IsSelcted;
        #endregion CTOR
        /// <summary>
        /// Assigns through the properties, so the name is an empty string rather than null on a
        /// fresh instance.
        /// </summary>
        public FeatureInfo()
        {
            PrerequisitName = string.Empty;
            IsSelected = false;
        }

         
        #region GET SET
        public string PrerequisitName
        {
            get{ return _PrerequisitName; }
            set{ _PrerequisitName = value; }
        }

        public bool IsSelected
        {
            get { return _IsSelcted; }
            set { _IsSelcted = value; }
        }
        #endregion

    }
}
