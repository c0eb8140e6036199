/*
 * Activates the first booster object whose name equals the enum value's name; a key with no
 * matching object changes nothing.
 */
using Tarneeb.Enums;
using UnityEngine;

namespace Tarneeb.ActionPhase
{
	public class ActionPhaseBoosters : MonoBehaviour
	{
		[SerializeField]
		private GameObject[] AllBoosters;

		public void ShowBooster(Boosters key)
		{
			foreach (GameObject booster in AllBoosters)
			{
				if (booster.name == key.ToString())
				{
					booster.SetActive(true);
					break;
				}
			}
		}
	}
}
