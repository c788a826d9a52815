// Stand-in for the NativeShare plugin (the device's share sheet): records what it is given.
using System.Collections.Generic;

public static class NativeShare
{
	public static readonly List<string[]> Shared = new List<string[]>();

	public static void Share(string body, string filePath = null, string url = null, string subject = "")
	{
		Shared.Add(new[] { body, filePath, url, subject });
	}
}
