/*
 * Decides whether the physical smartcard factor is supported using only OS checks: a valid factor
 * on a supported 64-bit OS is marked Supported, never ReadyForUse.
 */
using AuthenticateCheck.Common;
using AuthenticateCheck.Common.Exceptions;
using FactorCheckLibrary.Configuration;
using FactorCheckLibrary.Configuration.PhysicalSmartcard;
using FactorCheckLibrary.Output;
using FactorCheckLibrary.ResourceStrings;
using FactorCheckLibrary.Scanner;

namespace FactorCheckLibrary.Checker.PhysicalSmartcard
{
    public class PhysicalSmartcardCheck : FactorCheckerBase
    {
        private PhysicalSmartcardScannable PhysicalSmartcardScanner
        {
            get
            {
                if (!(this.Scanner is PhysicalSmartcardScannable))
                {
                    throw new AuthenticateCheckException("Wrong Scannable Type: " + this.Scanner.GetType().Name);
                }
                return this.Scanner as PhysicalSmartcardScannable;
            }
        }

        /// <summary>
        /// Returns false for a null or wrong-type factor and for an unsupported OS, and true
        /// otherwise; the verdict is in factor.status. A null factor is left untouched.
        /// </summary>
        public override bool CheckFactor(Factor factor)
        {
            if (factor == null || !(factor is PhysicalSmartcardFactor))
            {
                FactorOutputMessage badFactor = new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, "Bad Factor Provided");
                if (factor != null)
                {
                    factor.AddError(badFactor);
                    factor.status = Factor.FactorStatus.NotSupported;
                }
                return false;
            }
            // A missing scanner is thrown as a setup error rather than recorded on the factor.
            if (this.Scanner == null)
            {
                throw new AuthenticateCheckException("Missing PhysicalSmartcardScanner...");
            }

            bool osShopport = CheckOSSupport(factor);
            // A 32-bit OS fails here with the same SupportedOS reason as an OS that CheckOSSupport
            // rejects.
            if(!osShopport || !OperatingSystemUtils.Is64BitOperatingSystem)
            {
                factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, PhysicalSmartcardMessages.SupportedOS));
                factor.status = Factor.FactorStatus.NotSupported;
                return false;
            }
            factor.status = Factor.FactorStatus.Supported;
            return true;
        }
    }
}
