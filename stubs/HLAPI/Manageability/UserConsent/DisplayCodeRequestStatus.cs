// Stand-in for the AMT High Level API (HLAPI): the outcome of a request to display the consent code.
namespace Intel.Manageability.UserConsent
{
    public enum DisplayCodeRequestStatus
    {
        Succeeded,
        DiscreteGfxCardDetected,
        Failed
    }
}
