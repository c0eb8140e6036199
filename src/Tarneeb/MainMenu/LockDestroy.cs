/*
 * Removes its game object at start when the player's level has reached lvlOpen.
 */
using Tarneeb.Data;
using UnityEngine;


namespace Tarneeb.MainMenu
{
	public class LockDestroy : MonoBehaviour
	{
		#region Editor
		/// <summary>
		/// The default of 999 keeps the object unless the inspector sets a reachable level.
		/// </summary>
		[SerializeField] private int lvlOpen = 999;
		#endregion
		#region Unity methods
		private void Start()
		{
			if (PlayerData.Instance.GetLVL() >= lvlOpen)
			{
				Destroy(gameObject);
			}
		}
		#endregion
	}
}
