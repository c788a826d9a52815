/*
 * MonoBehaviour exposing a static screen-recording API. Its status properties return fixed values
 * and its control methods have empty bodies, so callers always see recording as unsupported and
 * not ready, with permissions granted.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zaltarex.Engagement.Screencast
{
	public class EveryplayManager : MonoBehaviour
	{
		[Tooltip("The permissions to ask for before running everyplay")]
		public AndroidPermission2[] everyplayPermissions;
		private static List<AndroidPermission2> waitingForPermissions;
		static bool allPermissionsGranted;

		[Tooltip("<= 0 means unlimited")] 
		public int maxThumbnailsPerRecording;
		static int thumbnailsCount;
		
		public float minTimeBetweenThumbnails;
		static float lastThumbnailTime;
	    static bool firstInit;
		
		public static bool IsRecording
		{
			get { return false; }
		}

		public static bool IsReadyForRecording
		{
			get { return false; }
		}

		public static bool IsRecordingSupported
		{
			get { return false; }
		}
		
		public static bool HasPermissions
		{
			get { return true; }
		}	

		static void OnReadyForRecording(bool enabled)
		{
			// Once any call passes true, the flag stays true, because |= can never clear it.
			firstInit |= enabled;
		}

		public static void RequestPermissions()
		{
        }

		public static void StartRecording()
		{
        }

		public static void StopRecording()
		{
        }

		public static void PauseRecording()
		{
        }
		
		public static void ResumeRecording()
		{
        }

		public static void TakeThumbnail(bool force = false)
		{
        }

		public static void SetMetadata(Dictionary<string, object> dict)
		{
        }

		public static void PlayLastRecording()
		{
        }
	}
}
