using System;

namespace Intel.Ipc
{
    /// <summary>
    /// An immutable version with classification; every field is set only by the constructor.
    /// </summary>
    public class Version
    {
        #region private fields
        private readonly int _major = 0;
        private readonly int _minor = 0;
        private readonly int _build = 0;
        /// <summary>
        /// No default is given, unlike the other fields; the constructor always sets it.
        /// </summary>
        private readonly int _classification;
        #endregion private fields

        #region public properties
        public int Major
        {
            get { return _major ; }
        }

        public int Minor
        {
            get { return _minor; }
        }

        public int Build
        {
            get { return _build; }
        }

        /// <summary>
        /// Given IPCAPI version, gets the implementation classification/type
        /// The implementation classifications are IPCAPI_irtual, IPCAPI_emulation, IPCAPI_RTL
        /// IPCAPI_gate, or IPCAPI_TLM.
        /// Use this to determine that you are connected to a real silicon implementation
        /// or virtual model implementation.
        /// </summary>
        public int Classification
        {
            get { return _classification; }
        }
        #endregion
        #region constructors
        public Version(int major, int minor, int build, int classification)
        {
            _major = major;
            _minor = minor;
            _build = build;
            _classification = classification;
        }
        #endregion constructors
    }
}
