using System;
using System.Collections.Generic;
using UnityEngine;

namespace BriroFen
{
	public static class GameUtility
	{
		// A child by path or bare name: the path from the root itself, else the same path from the nearest
		// descendant that has it (inactive ones too); an empty path is the root. Else the longest start of the
		// path found so, and transform.Find of the rest from there (a placeholder makes its missing children).
		public static Transform FindDeepChild(this GameObject root, string path)
		{
			if (string.IsNullOrEmpty(path))
				return root.transform;
			string[] parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			for (int n = parts.Length; n > 0; n--)
			{
				Transform found = Search(root.transform, parts, n);
				if (found != null)
					return n == parts.Length ? found : found.Find(string.Join("/", parts, n, parts.Length - n));
			}
			return root.transform.Find(string.Join("/", parts));
		}

		private static Transform Search(Transform root, string[] parts, int n)
		{
			Queue<Transform> queue = new Queue<Transform>();
			queue.Enqueue(root);
			while (queue.Count > 0)
			{
				Transform t = queue.Dequeue();
				Transform found = Walk(t, parts, 0, n);
				if (found != null)
					return found;
				for (int i = 0; i < t.childCount; i++)
					queue.Enqueue(t.GetChild(i));
			}
			return null;
		}

		public static T FindDeepChild<T>(this GameObject root, string path) where T : Component
		{
			Transform t = FindDeepChild(root, path);
			return t == null ? null : t.GetComponent<T>();
		}

		private static Transform Walk(Transform t, string[] parts, int index, int n)
		{
			if (index == n)
				return t;
			for (int i = 0; i < t.childCount; i++)
			{
				Transform c = t.GetChild(i);
				if (c.name == parts[index])
				{
					Transform found = Walk(c, parts, index + 1, n);
					if (found != null)
						return found;
				}
			}
			return null;
		}

		public static int FloatToInt(float f)
		{
			return (int)Math.Round(f, MidpointRounding.AwayFromZero);
		}

		// Puts the tween back at the given point of its run, stopped, so the next PlayForward starts from there.
		public static void ResetToBeginningExtension(this UITweener tween, float factor = 0f)
		{
			tween.tweenFactor = factor;
			tween.Sample(factor, false);
			tween.enabled = false;
		}
	}
}
