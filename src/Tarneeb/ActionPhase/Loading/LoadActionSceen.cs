/*
 * On each scene load, instantiates the Resources prefab ScenesBG/ followed by the challenge short
 * code as a child at the local origin; on destroy, unused assets are unloaded.
 */
using UnityEngine;

namespace Tarneeb.ActionPhase.Loading
{
	public class LoadActionSceen : MonoBehaviour
	{
		private GameObject _bg;

		private void OnLevelWasLoaded(int level)
		{
			GameObject bg = Instantiate<GameObject>(Resources.Load(string.Format("ScenesBG/{0}", Data.CurrentChallenge.Instance.GetChallengeData().GetChallengeShortCode())) as GameObject);
			bg.transform.parent = transform;
			bg.transform.localPosition = Vector3.zero;
		}

		private void OnDestroy()
		{
			Destroy(_bg);
			Resources.UnloadUnusedAssets();
		}
	}
}
