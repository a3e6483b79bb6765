/*
 * Reads the platform UUID over a manageability connection built from the injected record and
 * rejects missing or placeholder values. Unlike the connectivity check, each failure, including a
 * thrown exception, is logged and reported as false rather than thrown.
 */
using Intel.PeTS.TDK;
using System;
using Amt;
using Utils.ResultsLog;

namespace PIGeneral
{
    [TestBlock(Name = "CheckUUID", Description = "Get and validate SUT's UUID")]
    public class CheckUUID : ITestBlock
    {
        #region Members



        [ConfigMember]
        public ConfigMe.DataStructure.Entiteis.MeEntity ConfigMeEntity { get; set; }

        /// <summary>
        /// Compared by exact, case-sensitive string equality against the UUID's string form, so
        /// only these exact 32-character spellings are rejected.
        /// </summary>
        const string INVALID_UUID_1 = "00000000000000000000000000000000";
        const string INVALID_UUID_2 = "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF";

        #endregion Members

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                using (Intel.Manageability.IAMTInstance amt = Intel.Manageability.AMTInstanceFactory.CreateEX(ConfigMeEntity.MeBlock.GetConnectionEx()))
                {
                    string uuidVal = amt.HardwareAsset.ComputerSystem.UUID.ToString();
                    // An empty string form fails before the placeholder check, and is logged under
                    // its own message.
                    if (string.IsNullOrEmpty(uuidVal))
                    {
                        logger.LogActionAndResult("Getting Platform UUID", $"The SUT's UUID is missing");
                        return false;
                    }
                    logger.LogActionAndResult("Getting Platform UUID", $"UUID: {uuidVal}");
                    if (uuidVal == INVALID_UUID_1 || uuidVal == INVALID_UUID_2)
                    {
                        logger.LogActionAndResult("Validating SUT's UUID", $"The SUT's UUID is invalid");
                        return false;
                    }

                    return true;
                }
            }
            catch (Exception e)
            {
                // Also reached when ConfigMeEntity is null or the connection cannot be opened; the
                // block returns false instead of rethrowing.
                logger.LogActionAndResult("Failed", "error details: {0}", e.Message);
                return false;
            }
        }
    }
}
