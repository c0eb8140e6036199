/*
 * Drives two audio mixer groups between an on level of -20 dB and an off level of -80 dB, using
 * the exposed parameters named in VolButton and VolFon, and keeps a settings window's toggle
 * sprites and localized labels matching. SetData must be called first, because the window methods
 * use the stored texts and sprites. Pressing "0" loads the saved sound and music flags from
 * PlayerData and applies them. Pressing "1" or "2" flips the mixer group and the matching flag,
 * then sends both flags to the server.
 */
using UnityEngine;
using Tarneeb.Localization;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Server;


namespace Tarneeb.AudioControl
{
	public class Audio : MonoBehaviour 
	{
		[SerializeField]
		private UnityEngine.Audio.AudioMixer m_GroupeAudio;
		
		private TextMeshLocalization soundText;
		private TextMeshLocalization musicText;

		private tk2dSlicedSprite tk2dSound;
		private tk2dSlicedSprite tk2dMusic;

		private int soundM;
		private int soundS;

		string VolButton = "VolButton";
		string VolFon = "VolFon";		
		
		/// <summary>
		/// Any value other than 0 counts as on.
		/// </summary>
		public void Recheck(int onOff , string name)
		{
			if(onOff == 0)
			{
				GroupeOff(name);
			}
			else
			{
				GroupeOn(name);
			}
		}
		
		/// <summary>
		/// 1 selects the sound group and 2 the music group; the group's current level decides its
		/// new one.
		/// </summary>
		public void SetGroup(int groupNumber)
		{
			switch(groupNumber)
			{
			case 1:
				CheckAttenuation(VolButton);
				break;
			case 2:
				CheckAttenuation(VolFon);
				break;
			default:
				Debug.Log("Check Audio SetGroup (int groupeNumber)");
				break;
			}
		}
		
		private void CheckAttenuation(string groupename)
		{
			float	attenuation;
			m_GroupeAudio.GetFloat (groupename, out attenuation);
			// -40 lies between the two set levels, so -20 reads as on and becomes -80, while -80
			// reads as off and becomes -20.
			if(attenuation > -40f)
			{
				GroupeOff(groupename);
			}
			else
			{
				GroupeOn(groupename);
			}			
		}
	
		private void GroupeOn(string groupename)
		{
			m_GroupeAudio.SetFloat(groupename, -20f);
		}
		
		private void GroupeOff(string groupename)
		{
			m_GroupeAudio.SetFloat(groupename, -80f);
		}

		//============ SetingsWindow ============
		public void SetData(TextMeshLocalization _soundText, TextMeshLocalization _musicText, tk2dSlicedSprite _tk2dSound, tk2dSlicedSprite _tk2dMusic)
		{

			soundText = _soundText;
			musicText = _musicText;
			tk2dSound = _tk2dSound;
			tk2dMusic = _tk2dMusic;
		}

		public void SoundButton(string button)
		{
			switch(button)
			{
			case "0":

				soundS = PlayerData.Instance.GetSound();
				Recheck(soundS, "1", VolButton, tk2dSound);
				soundM = PlayerData.Instance.GetMusic();
				Recheck(soundM, "2", VolFon, tk2dMusic);
				break;
			// The mixer flips from its own level and the flag from its stored value, so the two
			// stay matched only if "0" set them together first.
			case "1":
				SetGroup(int.Parse(button));
				CheckButton(ref soundS, button, tk2dSound);
				break;
			case "2":
				SetGroup(int.Parse(button));
				CheckButton(ref soundM, button, tk2dMusic);
				break;
			default:
				Debug.Log("EROR: SettingsWindow");
				break;
			}
		}
		
		private void Recheck(int sound, string button, string name, tk2dSlicedSprite thisSprite)
		{

			TextKeys key;
			if(sound == 1)
			{
				Recheck (1, name);
				key = TextKeys.set9;
				thisSprite.SetSprite ("BtnBgGreen");
				
			}else
			{
				Recheck (0, name);
				key = TextKeys.set10;
				thisSprite.SetSprite ("BtnBgRed");
			}
			SetText(key, button);
		}
		
		private void CheckButton(ref int sound, string button, tk2dSlicedSprite thisSprite)
		{
			if(button == "1" || button == "2")
			{
				TextKeys key;
				if(sound == 1)
				{
					sound = 0;
					key = TextKeys.set10;
					thisSprite.SetSprite ("BtnBgRed");
				}
				else
				{
					sound = 1;
					key = TextKeys.set9;
					thisSprite.SetSprite ("BtnBgGreen");
				}
				// Both flags are sent after the ref update, so the server gets the flipped value.
				ServerData.Instance.SendNewAudio(SetServerDataKey.Music, soundM);
				ServerData.Instance.SendNewAudio(SetServerDataKey.Sound, soundS);

				ServerData.Instance.GetDataForSettings();

				SetText(key, button);
			}
		}
		
		private void SetText(TextKeys key, string button)
		{
			if(button == "1")
			{
				soundText.SetText(TextKeys.set1, new TextKeys[] { key });
			}else if(button == "2")
			{
				musicText.SetText(TextKeys.set0, new TextKeys[] { key });
			}
		}
	}
}
