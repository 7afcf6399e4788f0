// Stand-in for XNA 3.1's XACT audio: AudioEngine, WaveBank and SoundBank open their files (a
// missing file throws); a cue's Play and Stop write one line to the console, e.g.
// "cue play se_shoot": that is the speaker.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Audio
{
    public enum AudioStopOptions { AsAuthored, Immediate }

    static class AudioFile
    {
        /// <summary>Relative paths are taken from the program's folder, as the title's are.</summary>
        internal static void Open(string path)
        {
            using (File.OpenRead(Path.Combine(AppContext.BaseDirectory, path))) { }
        }
    }

    public class AudioEngine : IDisposable
    {
        public AudioEngine(string settingsFile) { AudioFile.Open(settingsFile); }
        public void Update() { }
        public void Dispose() { }
    }

    public class WaveBank : IDisposable
    {
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename) { AudioFile.Open(nonStreamingWaveBankFilename); }
        public WaveBank(AudioEngine audioEngine, string streamingWaveBankFilename, int offset, short packetsize) { AudioFile.Open(streamingWaveBankFilename); }
        public void Dispose() { }
    }

    public class SoundBank : IDisposable
    {
        public SoundBank(AudioEngine audioEngine, string filename) { AudioFile.Open(filename); }
        public Cue GetCue(string name) { return new Cue(name); }
        public void Dispose() { }
    }

    public class Cue
    {
        internal Cue(string name) { Name = name; }
        public string Name { get; private set; }
        public bool IsPlaying { get; private set; }
        public void Play()
        {
            IsPlaying = true;
            Console.WriteLine("cue play " + Name);
        }
        public void Stop(AudioStopOptions options)
        {
            if (!IsPlaying) return;
            IsPlaying = false;
            Console.WriteLine("cue stop " + Name);
        }
    }
}
