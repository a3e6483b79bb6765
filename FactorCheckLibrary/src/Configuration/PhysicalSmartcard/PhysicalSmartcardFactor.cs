/*
 * Configuration for the PhysicalSmartcard factor; it adds nothing beyond the base Factor except
 * reporting its type.
 */
using FactorCheckLibrary.Configuration;
using FactorCheckLibrary.Output;


namespace FactorCheckLibrary.Configuration.PhysicalSmartcard
{
    public class PhysicalSmartcardFactor : Factor
    {
        public override Factor.FactorType factorType
        {
            get
            {
                return Factor.FactorType.PhysicalSmartcard;
            }
        }
    }
}
