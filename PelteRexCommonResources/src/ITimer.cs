/*
 * A startable and stoppable timer contract with a settable period and a tick event.
 */
using System;

namespace PelteRex.CommonResources
{
    public interface ITimer
    {
        void Start();

        void Stop();

        double Period { get; set; }

        event EventHandler TimerTickCallback;
    }
}
