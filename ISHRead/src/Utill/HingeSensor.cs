/*
 * Configures CustomSensorBase for the hinge custom sensor, identified only by a fixed GUID. It
 * overrides ReadDataAsync so that polling sets Read_Success before sampling starts. The sensor
 * still has to be found through the inherited GetSensor watcher before ReadDataAsync does any
 * reading.
 */
using System;
using Windows.Devices.Sensors.Custom;
using Windows.Devices.Enumeration;
using System.Threading.Tasks;
using System.Threading;

namespace ISHRead.Utill
{
    class HingeSensor: CustomSensorBase
    {
        public HingeSensor()
        {

            // Replaces the record that the parameterless base constructor already created with a
            // fresh one.
            this.CustomSensorRecord = new DataRecord.CustomSensorRecord();
            this.SensorFriendlyName = "Hinge_Sensor";
            this.SensorID = SensorID.Hinge_Sensor;
            this.TimeoutGettingSensor = 5000;
            this.ReportInterval = 100;
            // Milliseconds: a 10000 ms polling read every 100 ms gives at most about 100 readings.
            // TimeoutGettingSensor is not read by the inherited GetSensor.
            this.ReadingPeriod = 10000;
            // GetSensor builds its device selector from this GUID, so only devices of this
            // custom-sensor type are watched.
            this.CustomSensorGuid = new Guid("0000020B-766d-4333-8262-27e82dd158b1");
            

        }

        public override async Task ReadDataAsync()
        {
            if (Sensor != null)
            {
                if (IsPolling)
                {
                    // The only change from the inherited method: Status becomes Read_Success
                    // before the polling timer starts.
                    this.Status = Sensor_Status.Read_Success;
                    this.SensorStatusLogs.AppendLine(string.Format("Read Start time: {0}", DateTime.Now));
                    var cancellationToken = new System.Threading.CancellationTokenSource();
                    Task delay = Task.Delay(this.ReadingPeriod, cancellationToken.Token);
                    // As in the base, the empty worker loop ends only after WhenAny returns. The
                    // ReadingPeriod delay therefore ends the wait, the timeout message is logged,
                    // and Cancel lets the worker stop the timer.
                    if (await Task.WhenAny(Task.Run(() =>
                    {
                        timer = new Timer(TimerCallbackPollingRead, null, 0, this.ReportInterval);
                        do
                        {


                        } while (!cancellationToken.IsCancellationRequested);
                        timer.Change(Timeout.Infinite, Timeout.Infinite);
                        
                    }), delay) != delay)
                        cancellationToken.Cancel();
                    else
                    {
                        
                        this.SensorStatusLogs.AppendLine(SensorFriendlyName + " operation has timed out");
                        cancellationToken.Cancel();
                    }
                }
                else
                {
                    await Task.Run(() =>
                    {
                        return ReadSensorDataEvent();

                    });
                }
            }
            else
            {
                this.SensorStatusLogs.AppendLine(SensorFriendlyName + " does not exist");
            }
        }
    }
}
