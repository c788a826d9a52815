// Stand-in for Unity's application services: Debug, Application, Screen, Input, WWW, attributes, assets and holders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void Log(object message, Object context) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
		public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
		/// <summary>
		/// Draws nothing, whereas Unity shows the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) {}
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) {}

		static void Write(LogType type, object message)
		{
			var text = message == null ? "Null" : message.ToString();
			Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
			var handler = Application.logMessageReceived;
			if (handler != null) handler(text, type == LogType.Exception ? message.ToString() : "", type);
		}
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static LogCallback logMessageReceived;

		/// <summary>Folder the save file goes to; the host or a test sets it.</summary>
		public static string persistentDataPath { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-data");

		public static int targetFrameRate { get; set; }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string version { get { return "2.0.03"; } }

		/// <summary>The stand-in cannot vouch for the build, so the check is available and fails.</summary>
		public static bool genuineCheckAvailable { get { return true; } }
		public static bool genuine { get { return false; } }

		public static NetworkReachability internetReachability
		{
			// Any network interface counts as a local network, so carrier data is never reported
			// here, unlike Unity's property, which tells the two apart.
			get { return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}

		/// <summary>Addresses opened, newest last.</summary>
		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool QuitRequested { get; private set; }

		/// <summary>
		/// Records and logs the address instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL(string url) { OpenedUrls.Add(url); Debug.Log("Open URL: " + url); }
		/// <summary>
		/// Only raises QuitRequested and nothing stops, whereas Unity shuts the player down.
		/// </summary>
		public static void Quit() { QuitRequested = true; }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public static class Screen
	{
		/// <summary>
		/// Unity's Screen.width and height are read-only and report the real display; here they can
		/// be set and start at a fixed portrait size.
		/// </summary>
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
		public static float dpi { get; set; } = 440f;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		/// <summary>
		/// Mirrors width and height instead of reporting the display's own resolution as Unity
		/// does.
		/// </summary>
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
	}

	public enum KeyCode { None, Escape = 27, Space = 32 }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return PlayerLoop.keysDown.Contains(key); }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in"; } }
		/// <summary>
		/// The machine name, not the hardware-based identifier Unity gives.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}

	public static class AndroidJNIHelper
	{
		public static bool debug { get; set; }
	}

	/// <summary>A web request made for real over HTTP; on a machine without network it fails as a phone would.
	/// The answer is awaited before the next frame, so a run does not depend on the wall clock.</summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<HttpResponseMessage> request;
		string failure;
		Dictionary<string, string> headers;
		byte[] body;

		public WWW(string url)
		{
			this.url = url;
			// The constructor blocks until this request ends, so isDone is already true when
			// construction returns, unlike Unity's WWW, which completes over later frames.
			request = client.GetAsync(url);
			((IAsyncResult)request).AsyncWaitHandle.WaitOne();
		}

		public string url { get; private set; }
		public bool isDone { get { return request.IsCompleted; } }
		public float progress { get { return isDone ? 1f : 0f; } }

		public string error
		{
			get
			{
				if (!isDone) return null;
				if (request.IsFaulted || request.IsCanceled) return failure ?? (failure = request.Exception == null ? "Request timeout" : request.Exception.GetBaseException().Message);
				return request.Result.IsSuccessStatusCode ? null : (int)request.Result.StatusCode + " " + request.Result.ReasonPhrase;
			}
		}

		public Dictionary<string, string> responseHeaders
		{
			get
			{
				if (!isDone || error != null && request.Result == null) return null;
				if (headers == null && request.Status == TaskStatus.RanToCompletion)
				{
					headers = request.Result.Headers.Concat(request.Result.Content.Headers).ToDictionary(h => h.Key, h => string.Join(", ", h.Value));
				}
				return headers;
			}
		}

		public byte[] bytes
		{
			get
			{
				if (body == null && isDone && request.Status == TaskStatus.RanToCompletion) body = request.Result.Content.ReadAsByteArrayAsync().Result;
				return body;
			}
		}

		public string text { get { return bytes == null ? null : System.Text.Encoding.UTF8.GetString(bytes); } }

		/// <summary>The downloaded image: a PNG keeps its size, other data gives the engine's 8x8 placeholder.</summary>
		public Texture2D texture
		{
			get
			{
				var b = bytes;
				if (b == null || b.Length < 24 || b[1] != 'P' || b[2] != 'N' || b[3] != 'G') return new Texture2D(8, 8);
				return new Texture2D(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);
			}
		}

		/// <summary>Gives the texture the downloaded image's size.</summary>
		public void LoadImageIntoTexture(Texture2D target)
		{
			var image = texture;
			target.width = image.width;
			target.height = image.height;
		}

		public void Dispose() {}
	}

	public class TextAsset : Object
	{
		public TextAsset() {}
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text ?? ""); } }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		/// <summary>
		/// The pivot is dropped; Unity's Sprite keeps it.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public interface ISerializationCallbackReceiver
	{
		void OnBeforeSerialize();
		void OnAfterDeserialize();
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute {}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public abstract class PropertyAttribute : Attribute {}

	public sealed class TooltipAttribute : PropertyAttribute
	{
		public readonly string tooltip;
		public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
	}

	public class HeaderAttribute : PropertyAttribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}

	public sealed class RangeAttribute : PropertyAttribute
	{
		public readonly float min;
		public readonly float max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	public sealed class SpaceAttribute : PropertyAttribute
	{
		public SpaceAttribute() {}
		/// <summary>
		/// The height is ignored here; Unity stores it.
		/// </summary>
		public SpaceAttribute(float height) {}
	}

	public sealed class MultilineAttribute : PropertyAttribute
	{
		public MultilineAttribute() {}
		public MultilineAttribute(int lines) {}
	}

	public sealed class TextAreaAttribute : PropertyAttribute
	{
		public TextAreaAttribute() {}
		public TextAreaAttribute(int minLines, int maxLines) {}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CreateAssetMenuAttribute : Attribute
	{
		public string menuName { get; set; }
		public string fileName { get; set; }
		public int order { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// The types are discarded, so adding a component here never adds the required ones as
		/// Unity does.
		/// </summary>
		public RequireComponent(Type requiredComponent) {}
		public RequireComponent(Type requiredComponent, Type requiredComponent2) {}
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) {}
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string itemName) {}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute {}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DisallowMultipleComponent : Attribute {}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
		public virtual void SetNativeSize() {}
	}

	public class Text : Graphic
	{
		public virtual string text { get; set; }
	}
}
