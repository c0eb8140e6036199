/*
 * Wires the Share button to the main menu's Facebook friend invite. References are looked up on
 * first enable: FacebookMenu from the object tagged MainMenuController and the button from the
 * child named Share. The handler is added on enable and removed on disable, so it is attached once
 * per enabled period.
 */
using UnityEngine;
using Tarneeb.Facebook;

namespace Tarneeb.MainMenu.Friends
{
	public class Invite : MonoBehaviour
	{
		#region Private variables
		private FacebookMenu _facebookMenu;
		[SerializeField]
		private tk2dButton _inviteFromFacebookButton;
		#endregion

		#region Unity methods
		private void OnEnable()
		{
			if (_facebookMenu == null) _facebookMenu = GameObject.FindGameObjectWithTag("MainMenuController").GetComponent<FacebookMenu>();
			if (_inviteFromFacebookButton == null)
				_inviteFromFacebookButton = transform.Find("Share").GetComponent<tk2dButton>();
			_inviteFromFacebookButton.ButtonDownEvent += OnInviteFromFacebookButton;
		}

		private void OnDisable()
		{
			_inviteFromFacebookButton.ButtonDownEvent -= OnInviteFromFacebookButton;
		}
		#endregion

		#region Actions
		private void OnInviteFromFacebookButton(tk2dButton button)
		{
			_facebookMenu.InviteFriends();
		}
		#endregion
	}

}
