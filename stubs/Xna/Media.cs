// A stand-in for the XNA Framework 3.1: no sound is played, but the song's clock runs and its
// samples are read with NAudio.
using System.Diagnostics;
using NAudio.Wave;

namespace Microsoft.Xna.Framework.Media
{
    public class Song
    {
        internal readonly float[] samples;
        internal readonly int sampleRate;

        // Reads the whole WAV file, a stereo one mixed into mono.
        internal Song(string path)
        {
            using (WaveFileReader reader = new WaveFileReader(path))
            {
                ISampleProvider provider = reader.ToSampleProvider();
                provider = provider.WaveFormat.Channels == 2 ? provider.ToMono() : provider;
                sampleRate = reader.WaveFormat.SampleRate;
                samples = new float[reader.SampleCount];
                for (int read = 0, count = 1; count > 0; read += count)
                {
                    count = provider.Read(samples, read, samples.Length - read);
                }
            }
        }
    }

    public class VisualizationData
    {
        public float[] Samples { get; } = new float[256];
    }

    public static class MediaPlayer
    {
        static Song song;
        static readonly Stopwatch clock = new Stopwatch();

        public static bool IsVisualizationEnabled { get; set; }

        public static void Play(Song song)
        {
            MediaPlayer.song = song;
            clock.Restart();
        }

        // Fills Samples with the song's samples from the play position on, while visualization is enabled.
        public static void GetVisualizationData(VisualizationData visualizationData)
        {
            long position = (long)(clock.Elapsed.TotalSeconds * song.sampleRate);
            for (int i = 0; i < visualizationData.Samples.Length; i++)
            {
                visualizationData.Samples[i] = IsVisualizationEnabled && position + i < song.samples.Length ? song.samples[position + i] : 0;
            }
        }
    }
}
