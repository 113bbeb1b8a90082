// A plain stand-in for the Android Native Audio plugin: loaded files get ids; nothing is heard.
using System.Collections.Generic;

public static class AndroidNativeAudio
{
	static readonly List<string> files = new List<string>();
	static int streams;

	public static void makePool(int maxStreams) { }
	public static void releasePool() { }

	public static int load(string audioFile)
	{
		if (!files.Contains(audioFile)) files.Add(audioFile);
		return files.IndexOf(audioFile) + 1;
	}

	public static int play(int fileId, float leftVolume, float rightVolume, int priority, int loop, float rate) { return ++streams; }
}
