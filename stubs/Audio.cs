// Stand-in for XNA Game Studio 3.1 (Microsoft.Xna.Framework.Audio): no sound, only a printed line for
// each cue action, such as "cue music pause". Only the members this project calls are here.
namespace Microsoft.Xna.Framework.Audio
{
    public enum AudioStopOptions
    {
        AsAuthored
    }

    public class AudioEngine
    {
        public AudioEngine(string settingsFile)
        {
            Open(settingsFile);
        }

        /// <summary>
        /// Opens a file relative to the program's folder, so a missing one throws as in XNA.
        /// </summary>
        internal static void Open(string file)
        {
            using (File.OpenRead(Path.Combine(AppContext.BaseDirectory, file.Replace('\\', Path.DirectorySeparatorChar))))
            {
            }
        }
    }

    public class WaveBank
    {
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename)
        {
            AudioEngine.Open(nonStreamingWaveBankFilename);
        }
    }

    public class SoundBank
    {
        public SoundBank(AudioEngine audioEngine, string filename)
        {
            AudioEngine.Open(filename);
        }

        public void PlayCue(string name)
        {
            GetCue(name).Play();
        }

        public Cue GetCue(string name)
        {
            return new Cue(name);
        }
    }

    public class Cue
    {
        private string name;
        private bool playing;

        internal Cue(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// True from Play until Stop, paused or not.
        /// </summary>
        public bool IsPlaying { get { return playing; } }

        public void Play()
        {
            playing = true;
            Say("play");
        }

        public void Pause()
        {
            Say("pause");
        }

        public void Resume()
        {
            Say("resume");
        }

        public void Stop(AudioStopOptions options)
        {
            playing = false;
            Say("stop");
        }

        private void Say(string action)
        {
            Console.WriteLine("cue " + name + " " + action);
        }
    }
}
