// Stand-in for Unity's engine audio: AudioClip (a name) and AudioSource (keeps its state and prints
// what it plays).
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public AudioClip() { }

		public AudioClip(string name) { this.name = name; }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public bool isPlaying { get; private set; }

		string ClipName { get { return clip == null ? "<none>" : clip.name; } }

		public void Play()
		{
			isPlaying = true;
			Console.Out.WriteLine("[audio] play " + ClipName);
		}

		public void Pause()
		{
			isPlaying = false;
			Console.Out.WriteLine("[audio] pause " + ClipName);
		}

		public void Stop()
		{
			isPlaying = false;
			Console.Out.WriteLine("[audio] stop " + ClipName);
		}
	}
}
