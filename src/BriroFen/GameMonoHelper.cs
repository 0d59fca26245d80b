using System;
using System.Collections;
using UnityEngine;

namespace BriroFen
{
	// Runs coroutines for code that is not a MonoBehaviour; lives across scene loads.
	public class GameMonoHelper : MonoBehaviour
	{
		private static GameMonoHelper instance;

		public static GameMonoHelper GetInstance()
		{
			if (instance == null)
			{
				GameObject go = new GameObject("GameMonoHelper");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<GameMonoHelper>();
			}
			return instance;
		}

		// Loads the scene in the background and calls back once it is loaded.
		public void LoadGameScene(string scene, Action callback)
		{
			StartCoroutine(LoadScene(scene, callback));
		}

		private IEnumerator LoadScene(string scene, Action callback)
		{
			AsyncOperation op = Application.LoadLevelAsync(scene);
			while (!op.isDone)
				yield return null;
			if (callback != null)
				callback();
		}
	}
}
