/*
 * Toggles the player's sex between 0 and 1 with a server round trip. The local value is flipped
 * first and sent; SexResponse commits it to PlayerData on success or restores it from PlayerData
 * otherwise. CanUse blocks new internal change requests while one is pending, and ShowNewSex shows
 * the mask matching the value.
 */
using GameSparks.Api.Responses;
using System;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Server;
using Tarneeb.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Tarneeb.MainMenu
{
	public class SelectSex : MonoBehaviour
	{

		[SerializeField]
		private GameObject MeleMask;
		[SerializeField]
		private GameObject FemeleMask;
		bool CanUse;
		private int _activeSex;
		public int ActiveSex { get { return _activeSex; } }
		Action BackChangeSex;
		private void Start()
		{
			CanUse = true;
			_activeSex = PlayerData.Instance.GetSex();
			ShowNewSex();
		}

		void ChangeSex(string newSex)
		{
			// int.Parse throws on non-numeric text; a request equal to the current value or made
			// while one is pending is ignored.
			if (_activeSex != int.Parse(newSex) && CanUse)
			{
				CanUse = false;
				if (_activeSex == 0)
					_activeSex = 1;
				else
					_activeSex = 0;
				SendNewSex();
			}
		}
		/// <summary>
		/// Flips unconditionally, ignoring CanUse, and stores a callback that SexResponse runs
		/// once.
		/// </summary>
		public void ChangeSex(Action back)
		{
			CanUse = false;
			BackChangeSex = back;
			if (_activeSex == 0)
				_activeSex = 1;
			else
				_activeSex = 0;
			SendNewSex();
		}
		void SexResponse(LogEventResponse response)
		{
			// A refused change (or no ChangeStatus) puts _activeSex back to PlayerData's value, and a
			// pending callback still runs once.
			if (response.ScriptData.GetBoolean("ChangeStatus") == true)
			{
				PlayerData.Instance.SetSex(_activeSex);
				// With a callback pending, the callback runs instead of ShowNewSex, so the masks
				// are left to the caller.
				if (BackChangeSex != null)
				{
					BackChangeSex();
					BackChangeSex = null;
				}
				else
				{
					ShowNewSex();
				}
			}
			else
			{
				_activeSex = PlayerData.Instance.GetSex();
				ActionHelper.CallAction(BackChangeSex);
				BackChangeSex = null;
			}
			CanUse = true;
		}
		void ShowNewSex()
		{
			if (_activeSex == 0)
			{
				// Null checks let either mask be left unassigned.
				if (MeleMask != null)
					MeleMask.SetActive(true);
				if (FemeleMask != null)
					FemeleMask.SetActive(false);
			}
			else
			{
				if (MeleMask != null)
					MeleMask.SetActive(false);
				if (FemeleMask != null)
					FemeleMask.SetActive(true);
			}
		}
		void SendNewSex()
		{
			// The request carries only the Sex key and an empty string; SexResponse handles the
			// reply.
			ServerData.Instance.SendNewRequest(SetServerDataKey.Sex, string.Empty, SexResponse);
		}
	}
}
