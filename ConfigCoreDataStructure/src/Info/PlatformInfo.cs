/*
 * Describes a platform: its version and type, naming strings, dev and production flags, capability
 * flags, and nested holders for BIOS, graphics driver and low-power details. The constructor
 * creates the BIOS, graphics and low-power holders so they can be read straight away. Each nested
 * class is serializable on its own.
 */
using System;
using PowerDataStructure;
using APSCommon.General;
using PetsPowerDataStructure;


namespace ConfigCore.DataStructure.Info
{
    [Serializable]
    public class PlatformInfo
    {
        #region ENUM

        /// <summary>
        /// Numeric values are explicit, so each member keeps its number regardless of declaration
        /// order.
        /// </summary>
        public enum BiosVersType { MPG = 0, 
                                    SSE_CT = 1,
                                    SSE_EL = 2,
                                    TIANO = 3,
                                    SSE_BL = 4,
                                    CCG_IBX = 5,
                                    MPG_IBX = 6,
                                    MPG_CPT = 7,
                                    CCG_CPT = 8,
                                    ROMLEY = 9,
                                    UFI_PPT = 10
                                    }
        #endregion
        

        #region Members
        // ReSharper disable once TooManyDependencies
        private PowerDataStructure.PlatformType _platformType;
        private PlatformVersion _platformVersion;
        private BiosInfo _biosInfo;
        private LowPowerInfo _lowPowerInfo;
        private bool _isDev;
        private bool _isProduction;

        private GraphicsInfo _graphicsInfo;
        #endregion

        #region Properties

        // ReSharper disable once TooManyDependencies
        public PlatformInfo()
        {
            // IsDev starts true and IsProduction false; the two are independent flags, and nothing
            // keeps them mutually exclusive.
            IsDev = true;
            IsProduction = false;
            _biosInfo = new BiosInfo();
            _lowPowerInfo = new LowPowerInfo();
            _graphicsInfo = new GraphicsInfo();
            // Must run after _graphicsInfo is created, since it assigns through Graphics; run
            // earlier, it would dereference null.
            Graphics.GraphicDriverDescription = string.Empty;
            Graphics.GraphicDriverVersion = string.Empty;
        }
        #endregion

        #region Get/Set

        /// <summary>
        /// Platform is not initialized by the constructor, so it keeps its type's default value
        /// until assigned.
        /// </summary>
        public PlatformVersion Platform
        {
            get { return _platformVersion; }
            set { _platformVersion = value; }
        }

        /// <summary>
        /// PlatformName, PlatformID and PlatformTypeName are plain strings not derived from
        /// Platform or PlatformType; nothing in this class keeps them in step.
        /// </summary>
        public string PlatformName { get; set; }

        public string PlatformID { get; set; }

        public PowerDataStructure.PlatformType PlatformType
        {
            get { return _platformType; }
            set { _platformType = value; }
        }

        public string PlatformTypeName { get; set; }

        /// <summary>
        /// The Bios, LowPower and Graphics setters accept any value, including null, and replace
        /// the instance the constructor made.
        /// </summary>
        public BiosInfo Bios
        {
            get { return _biosInfo; }
            set { _biosInfo = value; }
        }

        public LowPowerInfo LowPower
        {
            get { return _lowPowerInfo; }
            set { _lowPowerInfo = value; }
        }

        public bool IsDev
        {
            get { return _isDev; }
            set { _isDev = value; }
        }

        public bool IsProduction
        {
            get { return _isProduction; }
            set { _isProduction = value; }
        }

        /// <summary>
        /// IsFullFunctional, DontDistinguishS4S5 and SupportG3onS4S5 start false.
        /// </summary>
        public bool IsFullFunctional { get; set; }

        public bool DontDistinguishS4S5 { get; set; }

        public bool SupportG3onS4S5 { get; set; }

        public GraphicsInfo Graphics
        {
            get { return _graphicsInfo; }
            set { _graphicsInfo = value; }
        }

        #endregion
        /// <summary>
        /// Driver version and description start null here; PlatformInfo's constructor sets both to
        /// empty strings on the instance it creates.
        /// </summary>
        [Serializable]
        public class GraphicsInfo
        {
            #region Members

            private string _graphicDriverVersion;
            private string _graphicDriverDescription;
            #endregion

            #region GET SET
            public string GraphicDriverVersion
            {
                get { return _graphicDriverVersion; }
                set { _graphicDriverVersion = value; }
            }

            public string GraphicDriverDescription
            {
                get { return _graphicDriverDescription; }
                set { _graphicDriverDescription = value; }
            }
            #endregion

        }

        [Serializable]
        public class BiosInfo
        {
            #region Members
            private BiosVersType _biosVersType;
            private string _biosVersionString;
            private string _ECFWVersion;
            #endregion

            #region CTOR
            /// <summary>
            /// Starts as MPG with an empty version string; ECFWVersion stays null until assigned.
            /// </summary>
            public BiosInfo()
            {
                _biosVersType = BiosVersType.MPG;
                BiosVersionString = string.Empty;
            }
            #endregion

            #region GET SET

            public string BiosVersionString
            {
                get { return _biosVersionString; }
                set { _biosVersionString = value; }
            }

            public BiosVersType BiosVers
            {
                get { return _biosVersType; }
                set { _biosVersType = value; }
            }

            public string ECFWVersion
            {
                get { return _ECFWVersion; }
                set { _ECFWVersion = value; }
            }
            #endregion
        }
    }
}
