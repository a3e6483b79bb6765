/*
 * WCF contract for a remote sensor listener; the two one-way operations return no reply, while
 * IsAlive is request-reply.
 */
namespace PelteRex.CommonResources.SharedContracts
{
    using System.ServiceModel;

    [ServiceContract]
    public interface IRemoteSensorDataListener
    {
        [OperationContract(IsOneWay = true)]
        void TransmitSensorRecord(SensorRecord sensorRecord, uint sensorID);

        [OperationContract]
        void IsAlive();

        [OperationContract(IsOneWay = true)]
        void ChangeApiType();
    }
}
