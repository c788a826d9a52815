// Stand-in for engine namespaces that the UI code imports: Assertions, Networking and Video.
namespace UnityEngine.Assertions
{
	public static class Assert
	{
		public static void IsTrue(bool condition) { if (!condition) Debug.LogError("Assertion failed"); }
	}
}

namespace UnityEngine.Networking
{
	public abstract class DownloadHandler
	{
		public virtual string text { get { return null; } }
	}
}

namespace UnityEngine.Video
{
	public class VideoPlayer : Behaviour
	{
		public string url { get; set; }
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
