using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zaltarex.Collections;

namespace Zaltarex.Social
{
	public static class FacebookUtils
	{
		/// <summary>
		/// The graph query for a user's picture; redirect=false makes the answer a JSON object with
		/// the picture's URL instead of the image itself.
		/// </summary>
		public static string GetPictureURL(string id, int width, int height)
		{
			return string.Format("/{0}/picture?type=square&width={1}&height={2}&redirect=false", id, width, height);
		}

		/// <summary>
		/// Reads data.url from a picture query's answer, e.g. {"data":{"url":"https://..."}}; null
		/// when the answer holds none.
		/// </summary>
		public static string DeserializePictureURLString(string response)
		{
			var json = Facebook.MiniJSON.Json.Deserialize(response) as Dictionary<string, object>;
			if (json == null)
			{
				return null;
			}
			var data = json.GetDictionary("data");
			return data == null ? null : data.GetString("url", null);
		}

		/// <summary>
		/// Downloads the picture and hands it to the callback with its URL; the picture is null when
		/// the download fails.
		/// </summary>
		public static void LoadPictureFromUrl(string url, Action<string, Texture2D> callback)
		{
			GameController.Instance.StartCoroutine(LoadPicture(url, callback));
		}

		private static IEnumerator LoadPicture(string url, Action<string, Texture2D> callback)
		{
			using (var www = new WWW(url))
			{
				yield return www;
				callback(url, string.IsNullOrEmpty(www.error) ? www.texture : null);
			}
		}
	}
}
