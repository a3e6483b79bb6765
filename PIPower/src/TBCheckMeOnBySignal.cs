/*
 * Logs the ME state expected when moving from InputPowerPackage to CurrentPowerPackage, then reads
 * the actual ME signal from the current PETS power provider. It returns the actual reading and
 * stores a matching label in MState. The expected value is only written to the log and is never
 * compared with the reading, so the result depends on the signal alone. Both power packages start
 * as CState_Environment until a caller sets them.
 */
using System;
using ConfigCore.DataStructure.Blocks;
using ConfigMe.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using MePower.Engine;
using PetsPowerDataStructure;
using PowerDataStructure;
using Power;
using Utils;
using Utils.ResultsLog;
using APSCommon.General;

namespace PIPower
{
    [TestBlock(Name = "CheckMeOnBySignal", Description = "Check if ME signal is ON using PETS power provider")]
    public class TBCheckMeOnBySignal: ITestBlock
    {
        #region ITestBlock Members

        /// <summary>
        /// Holds the package the system is in now; it is passed to the expectation lookup as the
        /// last argument.
        /// </summary>
        private PowerPackage _currentPowerPackage = PowerPackage.CState_Environment;
        /// <summary>
        /// Holds the package the transition starts from; it is passed to the lookup ahead of the
        /// current package.
        /// </summary>
        private PowerPackage _inputPowerPackage = PowerPackage.CState_Environment;
        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }
        [ConfigMember]
        public SystemBlock ConfigSystemBlock { get; set; }
        public PowerPackage CurrentPowerPackage
        {
            set { _currentPowerPackage = value; }
            get { return _currentPowerPackage; }
        }

        public PowerPackage InputPowerPackage
        {
            set { _inputPowerPackage = value; }
            get { return _inputPowerPackage; }
        }
        /// <summary>
        /// Set on every Exec call, to "M0/M3" when the signal is on and "M_off" otherwise.
        /// </summary>
        public String MState { get; set; }



        public bool Exec(ref IResultLogger logger)
        {

            #region Check ME state by signal

            //Log expected ME state
            var meStateDatastructure = MePower.Engine.MeStateValidatorWrapper.ExpectedMeState(new MeStateValidator
                (ConfigMeEntity.SystemBlock.PlatformData.Platform), 0, ConfigMeEntity, InputPowerPackage,
                CurrentPowerPackage);
            // Only Item1 of the lookup result is logged, and it plays no part in the pass or fail
            // outcome.
            logger.LogActionAndResult("Expected ME Signal",meStateDatastructure.Item1.ToString());


            logger.LogAction("Get ME Signal (PETS power provider)");
            // Only MeState.ON counts as active, so any other value the provider returns leads to
            // the inactive branch and a false result.
            if (PetsPowerProvider.CurrentProvider.GetMeState() == MeState.ON)
            {
                logger.LogResult("ME = Active");
                MState = "M0/M3";            
                return true;                
            }
            logger.LogResult("ME = Inactive");
            MState = "M_off";            
            return false;            
            #endregion
        }

        #endregion
    }
}
