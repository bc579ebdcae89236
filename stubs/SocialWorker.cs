// Stand-in for the native share plug-in SWorker.SocialWorker: prints what the phone's share sheet is given.
using System.IO;
using UnityEngine;

namespace SWorker
{
	public static class SocialWorker
	{
		public static void CreateChooser(string message, string imagePath, System.Action onClosed)
		{
			long size = File.Exists(imagePath) ? new FileInfo(imagePath).Length : 0;
			Debug.Log("[share] " + message + "\n[share] image " + imagePath + " (" + size + " bytes)");
			if (onClosed != null)
			{
				onClosed();
			}
		}
	}
}
