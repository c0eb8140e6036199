/*
 * Drives the character-creation screen: it confirms the nickname, sends the newly chosen
 * customization items to the server and loads the MainMenu scene on success, and it can randomize
 * an outfit from the items unlocked at the player's level. It can also slide the character and
 * customize panel along z. The CanUse flag is shared by both flows: each flow clears it before
 * starting, and it is set again whenever a step fails or a random pick finishes. This stops a
 * second request from starting while one is pending.
 */
using Tarneeb.Data;
using GameSparks.Api.Responses;
using Tarneeb.Enums;
using Tarneeb.MainMenu;
using Tarneeb.Server;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

namespace Tarneeb.GameLobby
{
    public class CreateCharacters : MonoBehaviour
    {
        [SerializeField]
        private EnterNickname Nickname;
        [SerializeField]
        private GameObject Char;
        [SerializeField]
        private GameObject CustomizePanel;

        
        /// <summary>
        /// False while a nickname or save request is pending or a random pick is running. It stays
        /// false after a successful save, so the scene can load without a second submit.
        /// </summary>
        private bool CanUse;

        private IList<Hairs> _hair = new List<Hairs>();
        private IList<Faces> _faces = new List<Faces>();
        private IList<Top> _top = new List<Top>();
        private IList<Bottom> _bottom = new List<Bottom>();
        private IList<Shoes> _shoes = new List<Shoes>();

        private HairsColors _color;
        private BodyColors _bodyColor;

        private SelectSex _sexSelector;
        /// <summary>
        /// Sex the last random pick was made for. SartRandom compares it with the selector's active
        /// sex.
        /// </summary>
        private int _currentGender = 1;
        private void Start()
        {
            CanUse = true;
            _sexSelector = gameObject.GetComponent<SelectSex>();
            StartCoroutine(GetCurrentGender());
        }

        /// <summary>
        /// Waits 0.1 seconds after Start before copying the selector's active sex.
        /// </summary>
        private IEnumerator GetCurrentGender()
        {
            yield return new WaitForSeconds(0.1f);
            _currentGender = _sexSelector.ActiveSex;
        }

        /// <summary>
        /// Starts a chain of callbacks: ChangeName reports a bool to SaveCustomization, and a
        /// successful save then reaches CheckNicknameResult.
        /// </summary>
        private void PressDone()
        {
            if (CanUse)
            {
                CanUse = false;
                Nickname.ChangeName(SaveCustomization);
            }
        }
        /// <summary>
        /// The `as` cast yields null when GetAllNewItems does not return a List&lt;string&gt;.
        /// </summary>
        private void SaveCustomization(bool result)
        {
            if (result)
            {
                ServerData.Instance.SendNewCustomizationRequest(PlayerCustomizationData.Instance.GetAllNewItems() as List<string>, CheckNicknameResult);
            }
            else
            {
                CanUse = true;
            }
        }
        private void CheckNicknameResult(LogEventResponse response)
        {
            // AddAllDressedClothing runs before the scene load, so the dressed items are recorded
            // before this screen is left.
            if (!response.HasErrors)
            {
                PlayerCustomizationData.Instance.AddAllDressedClothing();
                SceneManager.LoadScene("MainMenu");
            }
            else
            {
                CanUse = true;
            }
        }

        /// <summary>
        /// The argument is parsed as an int. "1" moves the character 20 and the panel 35 units
        /// toward negative z, and "0" moves them back by the same amounts. Other numbers do
        /// nothing, and non-numeric text makes int.Parse throw.
        /// </summary>
        private void CustomizWindowShower(string act)
        {
            switch (int.Parse(act))
            {
                case 1:
                    Char.transform.position = TarnsformZ(ref Char, -20);
                    CustomizePanel.transform.position = TarnsformZ(ref CustomizePanel, -35);
                    break;
                case 0:
                    Char.transform.position = TarnsformZ(ref Char, 20);
                    CustomizePanel.transform.position = TarnsformZ(ref CustomizePanel, 35);
                    break;
            }
            
        }

        /// <summary>
        /// Returns the object's position with only z shifted, for example z 10 with offset -20
        /// gives z -10.
        /// </summary>
        private Vector3 TarnsformZ(ref GameObject obj, int z)
        {
            return new Vector3(obj.transform.position.x, obj.transform.position.y,obj.transform.position.z + z );
        }

        #region SartRandom

        /// <summary>
        /// If the active sex still equals the one recorded at the last pick, the selector is asked
        /// to switch sex and the pick continues in its callback. Otherwise the pick goes on with
        /// the current sex.
        /// </summary>
        private void SartRandom()
        {
            if (!CanUse)
                return;
            CanUse = false;
            if(_sexSelector.ActiveSex == _currentGender)
            {
                _sexSelector.ChangeSex(GenderRandomFinish);
            }
            else
            {
                GenderRandomFinish();
            }
            
        }

        private void GenderRandomFinish()
        {
            _currentGender = _sexSelector.ActiveSex;
            CanUse = true;
            GetItemData();
            SetCastomize();
        }

        /// <summary>
        /// Adds each hair, face, top, bottom and shoe key whose unlock level is at or below the
        /// player's level to the matching list.
        /// </summary>
        private void GetItemData()
        {
            //hair
            foreach (Hairs key in GameData.Instance.GetHairsKeys())
            {
                if (GameData.Instance.GetOpenLvl(key) <= PlayerData.Instance.GetLVL())
                    _hair.Add(key);
            }
            //face
            foreach (Faces key in GameData.Instance.GetFaceKeys())
            {
                if (GameData.Instance.GetOpenLvl(key) <= PlayerData.Instance.GetLVL())
                    _faces.Add(key);
            }
            //top
            foreach (Top key in GameData.Instance.GetTopKeys())
            {
                if (GameData.Instance.GetOpenLvl(key) <= PlayerData.Instance.GetLVL())
                    _top.Add(key);
            }
            //bottom
            foreach (Bottom key in GameData.Instance.GetBottomKeys())
            {
                if (GameData.Instance.GetOpenLvl(key) <= PlayerData.Instance.GetLVL())
                    _bottom.Add(key);
            }
            //shoes
            foreach (Shoes key in GameData.Instance.GetShoesKeys())
            {
                if (GameData.Instance.GetOpenLvl(key) <= PlayerData.Instance.GetLVL())
                    _shoes.Add(key);
            }
        }

        private void SetCastomize()
        {
            // Each category takes one index in the range 0 to Count - 1.
            Hairs hare = _hair[RandomItem(_hair.Count)];
            Faces faces = _faces[RandomItem(_faces.Count)];
            Top top = _top[RandomItem(_top.Count)];
            Bottom bottom = _bottom[RandomItem(_bottom.Count)];
            Shoes shoes = _shoes[RandomItem(_shoes.Count)];

            int color = RandomItem(6);
            // RandomItem(6) yields 0 to 5; 1 becomes 0 and 4 becomes 3, so hair colours 1 and 4
            // are never picked.
            _color = (HairsColors)(color == 1 || color == 4 ? color - 1 : color);
            // Body colour uses the full range 0 to 5 with no values skipped.
            _bodyColor = (BodyColors)RandomItem(6);


            //set randomiteam to player
            //hair
            PlayerCustomizationData.Instance.SetHairs(hare, true);
            //face
            PlayerCustomizationData.Instance.SetCurrentFaces(faces, true);
            //top
            PlayerCustomizationData.Instance.SetCurrentTop(top, true);
            //bottom
            PlayerCustomizationData.Instance.SetCurrentBottom(bottom, true);
            //shoes
            PlayerCustomizationData.Instance.SetCurrentShoes(shoes, true);

            //hair color
            PlayerCustomizationData.Instance.SetCurrentHairsColors(_color, true);

            //body color
            PlayerCustomizationData.Instance.SetCurrentBodyColors(_bodyColor, true);
        }


        /// <summary>
        /// Random.Range with int bounds excludes the upper bound, so for 4 items the result is 0 to
        /// 3. A length of 1 returns 0 without calling Random.
        /// </summary>
        private int RandomItem(int lenght)
        {
            if (lenght == 1)
                return 0;
            return Random.Range(0, lenght);
        }

        #endregion

        private void Open()
        {
            gameObject.SetActive(true);
        }
    }
}
