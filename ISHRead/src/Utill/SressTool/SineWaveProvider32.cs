/*
 * Audio source that fills NAudio float buffers with a sine tone at the set Frequency and
 * Amplitude, which default to 1000 and 0.25.
 */
using ISHRead.Utill.SressTool;
using NAudio.Wave;

using System;

namespace ISHRead.Utill.SressTool
{
    internal class SineWaveProvider32 : WaveProvider32
    {
        private int sample;

        public SineWaveProvider32()
        {
            Frequency = 1000;
            Amplitude = 0.25f;  // Let's not hurt our ears
        }

        public float Frequency { get; set; }
        public float Amplitude { get; set; }

        public override int Read(float[] buffer, int offset, int sampleCount)
        {
            int sampleRate = WaveFormat.SampleRate;
            for (int n = 0; n < sampleCount; n++)
            {
                buffer[n + offset] = Amplitude * (float)Math.Sin(2 * Math.PI * sample * Frequency / sampleRate);

                sample++;
                // The counter restarts after one second of samples. With a whole-number frequency,
                // that point falls on a whole number of cycles, so the tone continues without a
                // jump: at 44100 Hz and 1000 Hz, sample 44100 gives a phase of 2π·1000.
                if (sample >= sampleRate)
                {
                    sample = 0;
                }
            }
            return sampleCount;
        }
    }
}
