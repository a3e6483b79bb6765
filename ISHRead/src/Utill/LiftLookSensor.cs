using System;

namespace ISHRead.Utill
{
    /// <summary>
    /// Lift-and-look custom sensor with the same timing defaults as the hinge sensor. Its device
    /// interface GUID is named nowhere in these files, so it is left empty and GetSensor finds no
    /// device until one is given.
    /// </summary>
    class LiftLookSensor : CustomSensorBase
    {
        public LiftLookSensor()
        {
            this.CustomSensorRecord = new DataRecord.CustomSensorRecord();
            this.SensorFriendlyName = "Lift_and_look_Sensor";
            this.SensorID = SensorID.Lift_and_look_Sensor;
            this.TimeoutGettingSensor = 5000;
            this.ReportInterval = 100;
            this.ReadingPeriod = 10000;
            this.CustomSensorGuid = Guid.Empty;
        }
    }
}
