/*
 * A NotificationWindow subclass that only adds a serialized localized description text reference.
 */
using UnityEngine;
using Tarneeb.Localization;
using Tarneeb.Notification;
using Tarneeb.Server;
using Tarneeb.Enums;
using Tarneeb.MainMenu;

namespace Tarneeb.MainMenu
{
	public class VideoBoosterWindow : NotificationWindow {

		[SerializeField]
		private TextMeshLocalization description;
	}
}
