/*
 * MonoBehaviour holding an inspector tag string, with a static AddTag method whose body is empty.
 */
using UnityEngine;

namespace Zaltarex.Engagement
{
	public class PushNotificationsManager : MonoBehaviour
	{
		public string addTagOnStart;
		
		public static void AddTag(string tag)
		{
		}
	}
}
