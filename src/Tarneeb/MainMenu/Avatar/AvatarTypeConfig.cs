/*
 * Holds the sprite names for the default, bot, male and female avatar icons.
 */
namespace Tarneeb.MainMenu.Avatar
{
	public class AvatarTypeConfig
	{
		public static string AVATAR_DEFAULT = "IconSmall_9";
		public static string AVATAR_BOT	 	= "ProfileIcon";
		public static string AVATAR_MALE 	= "ProfileMale";
		public static string AVATAR_FEMALE 	= "ProfileFemale";
	}
}
