/*
 * Generates sound and CPU load until told to stop. RunSoundStress plays a sequence of sine tones
 * through NAudio, and StartCpuStress runs ten parallel loops of console output over and over. Both
 * methods read the public ContinueStress field, so setting it to false from another thread ends
 * whichever one is running.
 */
using ISHRead.Utill.SressTool;

using NAudio.Wave;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ISHRead.Utill.SressTool
{
    public class StressTool : object
    {
        private static readonly int[] FrequencyArray = new[] { 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000 };
        private static readonly float[] AmplitudeArray = new[] { 0.2f, 0.4f, 0.6f, 0.8f, 0.1f };

        public bool ContinueStress = true;

        /// <summary>
        /// Runs the sound stress.
        /// </summary>
        public void RunSoundStress()
        {
            var waveProvider = new SineWaveProvider32();
            waveProvider.SetWaveFormat(44100, 1);

            WaveOutEvent waveOutEvent = new WaveOutEvent();
            // Ten frequencies times five amplitudes give 50 tones of about one second each, so a
            // full run blocks the caller for roughly 50 seconds.
            foreach (int frequency in FrequencyArray)
            {
                foreach (float amplitude in AmplitudeArray)
                {
                    // The break leaves only the inner loop, but every later check also fails, so
                    // no new tone starts once the flag is false.
                    if (!ContinueStress)
                    {
                        break;
                    }
                    SineWaveProvider32 sineWaveProvider = new SineWaveProvider32
                    {
                        Frequency = frequency,
                        Amplitude = amplitude
                    };

                    // The previous output device is disposed before a fresh one is created for
                    // each tone.
                    waveOutEvent.Dispose();
                    waveOutEvent = new WaveOutEvent();
                    waveOutEvent.Init(sineWaveProvider);
                    waveOutEvent.Play();
                    Thread.Sleep(1000);
                }
                waveOutEvent.Dispose();
            }
        }

        /// <summary>
        /// Starts the CPU stress.
        /// </summary>
        public void StartCpuStress()
        {
            // The flag is read only between passes, so stopping waits until the current pass of
            // ten million writes finishes.
            while (ContinueStress)
            {
                Parallel.ForEach(new List<int> { 1000000, 1000000, 1000000, 1000000, 1000000, 1000000, 1000000, 1000000, 1000000, 1000000 }, loopCount =>
                {
                    for (int i = 0; i < loopCount; i++)
                    {
                        Console.WriteLine(i);
                    }
                });
            }
        }
    }
}
