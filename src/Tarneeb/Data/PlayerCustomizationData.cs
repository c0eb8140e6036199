/*
 * Keeps the local player's avatar customization in one lazily created shared object. It covers
 * eight categories: hair, face, top, bottom, shoes, accessory, hair color and body color. Each
 * category has a committed Current value, a staged Wanted value where None means nothing is
 * staged, and a list of collected items. ParseData fills all of this from a GameSparks GSData
 * payload, and setters called with wanted true stage previews that listeners receive through the
 * New* actions. AddAllDressedClothing commits staged values into Current and the lists, while
 * RemoveAllDressedClothing drops them and re-announces the Current values.
 */
using System;
using System.Collections.Generic;
using Tarneeb.Enums;
using Tarneeb.Utils;
using GameSparks.Core;

namespace Tarneeb.Data
{
    public class PlayerCustomizationData
    {
        /// <summary>
        /// Backing field for Instance, filled on the first read of the property.
        /// </summary>
        private static PlayerCustomizationData instance;
        public static PlayerCustomizationData Instance
        {
            get
            {
                // A fresh object has empty lists and every Wanted field at None. Current fields
                // hold each enum's zero value until ParseData or a setter assigns them.
                if (instance == null)
                {
                    instance = new PlayerCustomizationData();
                }
                return instance;
            }
        }

        private Hairs CurrentHairs;
        /// <summary>
        /// Each category pairs a Current value with a Wanted value, and Wanted at None means no
        /// staged choice, so the Selected getters fall back to Current.
        /// </summary>
        private Hairs WantedHairs = Hairs.None;
        private Faces CurrentFaces;
        private Faces WantedFaces = Faces.None;
        private Top CurrentTop;
        private Top WantedTop = Top.None;
        private Bottom CurrentBottom;
        private Bottom WantedBottom = Bottom.None;
        private Shoes CurrentShoes;
        private Shoes WantedShoes = Shoes.None;
        private Accessories CurrentAccessories;
        private Accessories WantedAccessories = Accessories.None;
        private HairsColors CurrentHairsColors;
        private HairsColors WantedHairsColors = HairsColors.None;
        private BodyColors CurrentBodyColors;
        private BodyColors WantedBodyColors = BodyColors.None;


        /// <summary>
        /// Each action receives the value to display for its category: the Wanted value when one is
        /// staged, otherwise the Current one.
        /// </summary>
        public Action<Hairs> NewHairs;
        public Action<Faces> NewFace;
        public Action<Top> NewTop;
        public Action<Bottom> NewBottom;
        public Action<Shoes> NewShoes;
        public Action<Accessories> NewAccessories;
        public Action<HairsColors> NewHairColor;
        public Action<BodyColors> NewBodyColor;

        /// <summary>
        /// RemoveAll fires once after RemoveAllDressedClothing has re-sent every category;
        /// NewItemsBought fires once at the end of AddAllDressedClothing.
        /// </summary>
        public Action RemoveAll;
        public Action NewItemsBought;

        #region All Enums
        /// <summary>
        /// Filled wholesale by the SetAll* methods from server keys and extended one item at a time
        /// by AddItem when staged choices are committed.
        /// </summary>
        private List<Hairs> AllHairs = new List<Hairs>();
        private List<Faces> AllFaces = new List<Faces>();
        private List<Top> AllTop = new List<Top>();
        private List<Bottom> AllBottom = new List<Bottom>();
        private List<Shoes> AllShoes = new List<Shoes>();
        private List<Accessories> AllAccessories = new List<Accessories>();
        private List<HairsColors> AllHairsColors = new List<HairsColors>();
        private List<BodyColors> AllBodyColors = new List<BodyColors>();
        #endregion

        /// <summary>
        /// Set from the server's ItemsWereBought value in ParseData, then raised by one for each
        /// item AddItem actually appends.
        /// </summary>
        private int itemsWereBought;


        /// <summary>
        /// Clears the target and converts each key in order, so duplicate keys stay duplicated. The
        /// same list instance is reused, so a reference taken earlier from a GetAll* method sees
        /// the new contents.
        /// </summary>
        private void InputEnumList<T>(List<string> keys, List<T> list)
        {
            list.Clear();
            keys.ForEach(st =>
            {
                list.Add(st.GetEnumFromString<T>());
            });
        }

        /// <summary>
        /// The equipped values go through the setters with wanted false, so each one stores
        /// Current, clears any staged choice and raises its New* action with the parsed value.
        /// </summary>
        public void ParseData(GSData PlayersCustomizationData)
        {
            SetHairs(CheckServerData.CheckForNull(PlayersCustomizationData.GetString("Hair")).GetEnumFromString<Hairs>(), false);
            SetCurrentFaces(CheckServerData.CheckForNull(PlayersCustomizationData.GetString("Face")).GetEnumFromString<Faces>(), false);
            SetCurrentTop(CheckServerData.CheckForNull(PlayersCustomizationData.GetString("Top")).GetEnumFromString<Top>(), false);
            SetCurrentBottom(CheckServerData.CheckForNull(PlayersCustomizationData.GetString("Bottom")).GetEnumFromString<Bottom>(), false);
            SetCurrentShoes(CheckServerData.CheckForNull(PlayersCustomizationData.GetString("Shoes")).GetEnumFromString<Shoes>(), false);
            SetCurrentAccessories(CheckServerData.CheckForNull(PlayersCustomizationData.GetString("Accessory")).GetEnumFromString<Accessories>(), false);
            SetCurrentHairsColors(CheckServerData.CheckForNull(PlayersCustomizationData.GetString("HairColor")).GetEnumFromString<HairsColors>(), false);
            SetCurrentBodyColors(CheckServerData.CheckForNull(PlayersCustomizationData.GetString("BodyColor")).GetEnumFromString<BodyColors>(), false);



            // These calls replace the owned lists, so a second ParseData call does not add the
            // same entries again.
            SetAllHairs(CheckServerData.CheckForNull(PlayersCustomizationData.GetStringList("AllHair")));
            SetAllFaces(CheckServerData.CheckForNull(PlayersCustomizationData.GetStringList("AllFace")));
            SetAllTop(CheckServerData.CheckForNull(PlayersCustomizationData.GetStringList("AllTop")));
            SetAllBottom(CheckServerData.CheckForNull(PlayersCustomizationData.GetStringList("AllBottom")));
            SetAllShoes(CheckServerData.CheckForNull(PlayersCustomizationData.GetStringList("AllShoes")));
            SetAllAccessories(CheckServerData.CheckForNull(PlayersCustomizationData.GetStringList("AllAccessory")));
            SetAllHairsColors(CheckServerData.CheckForNull(PlayersCustomizationData.GetStringList("AllHairColors")));
            SetAllBodyColors(CheckServerData.CheckForNull(PlayersCustomizationData.GetStringList("AllBodyColors")));

            // Overwrites any count that AddItem built up since the previous parse.
            itemsWereBought = CheckServerData.CheckForNull(PlayersCustomizationData.GetInt("ItemsWereBought")).Value;
        }

        /// <summary>
        /// For every category with a staged value, adds that value to its list if absent and makes
        /// it Current. No New* action fires here; the shown value does not change, because Selected
        /// already returned the Wanted value. NewItemsBought fires even when nothing was staged.
        /// </summary>
        public void AddAllDressedClothing()
        {
            if (WantedHairs != Hairs.None)
            {
                AddItem(AllHairs, WantedHairs);
                CurrentHairs = WantedHairs;
            }
            if (WantedFaces != Faces.None)
            {
                AddItem(AllFaces, WantedFaces);
                CurrentFaces = WantedFaces;
            }
            if (WantedTop != Top.None)
            {
                AddItem(AllTop, WantedTop);
                CurrentTop = WantedTop;
            }
            if (WantedBottom != Bottom.None)
            {
                AddItem(AllBottom, WantedBottom);
                CurrentBottom = WantedBottom;
            }
            if (WantedShoes != Shoes.None)
            {
                AddItem(AllShoes, WantedShoes);
                CurrentShoes = WantedShoes;
            }
            if (WantedAccessories != Accessories.None)
            {
                AddItem(AllAccessories, WantedAccessories);
                CurrentAccessories = WantedAccessories;
            }
            if (WantedHairsColors!=HairsColors.None)
            {
                AddItem(AllHairsColors, WantedHairsColors);
                CurrentHairsColors = WantedHairsColors;
            }
            if (WantedBodyColors!=BodyColors.None)
            {
                AddItem(AllBodyColors, WantedBodyColors);
                CurrentBodyColors = WantedBodyColors;
            }
            // Clearing only after all commits stops GetAllNewItems and CheckWantedtItems from
            // reporting the committed items again.
            RemoveAllWantedCloting();
            NewItemsBought.CallAction();
        }

        /// <summary>
        /// Uses the list's equality check, so repeats neither grow the list nor the counter.
        /// Example: with [A], adding A leaves [A] and the count unchanged, while adding B gives [A,
        /// B] and the count plus one.
        /// </summary>
        private void AddItem<T>(List<T> list, T item)
        {
            if (!list.Contains(item))
            {
                list.Add(item);
                itemsWereBought++;
            }
        }
        
        /// <summary>
        /// Drops every staged choice, then sends each category's Current value so listeners replace
        /// any preview, and raises RemoveAll last.
        /// </summary>
        public void RemoveAllDressedClothing()
        {
            RemoveAllWantedCloting();
            NewAccessories.CallAction(CurrentAccessories);
            NewBodyColor.CallAction(CurrentBodyColors);
            NewBottom.CallAction(CurrentBottom);
            NewFace.CallAction(CurrentFaces);
            NewHairColor.CallAction(CurrentHairsColors);
            NewHairs.CallAction(CurrentHairs);
            NewShoes.CallAction(CurrentShoes);
            NewTop.CallAction(CurrentTop);
            RemoveAll.CallAction();
        }

        /// <summary>
        /// Sets all eight Wanted fields to None, which every Selected getter and New* payload reads
        /// as no staged choice.
        /// </summary>
        private void RemoveAllWantedCloting()
        {
            WantedAccessories = Accessories.None;
            WantedBodyColors = BodyColors.None;
            WantedBottom = Bottom.None;
            WantedFaces = Faces.None;
            WantedHairs = Hairs.None;
            WantedHairsColors = HairsColors.None;
            WantedShoes = Shoes.None;
            WantedTop = Top.None;
        }

        public int GetItemsWereBought()
        {
            return itemsWereBought;
        }

        /// <summary>
        /// Builds one string per staged category: a fixed category digit, 0 for hair through 7 for
        /// body color, followed by the item's enum name. For example, a staged top named X gives
        /// "2X". An empty result means nothing is staged.
        /// </summary>
        public IList<string> GetAllNewItems()
        {
            IList<string> returnList = new List<string>();
            
                CheckNewItem(0, WantedHairs, ref returnList);
                CheckNewItem(1, WantedFaces, ref returnList);
                CheckNewItem(2, WantedTop, ref returnList);
                CheckNewItem(3, WantedBottom, ref returnList);
                CheckNewItem(4, WantedShoes, ref returnList);
                CheckNewItem(5, WantedAccessories, ref returnList);
                CheckNewItem(6, WantedHairsColors, ref returnList);
                CheckNewItem(7, WantedBodyColors, ref returnList);

            return returnList;
        }

        /// <summary>
        /// Compares the enum name with the text "None" rather than a typed None value, so one
        /// generic method serves all eight enum types.
        /// </summary>
        private void CheckNewItem<T>(int itemCategoryId, T item, ref IList<string> returnList)
        {
            if (item.ToString() != "None")
                returnList.Add(string.Format("{0}{1}",itemCategoryId, item.ToString()));
        }

        /// <summary>
        /// True when id equals the name of the current accessory, bottom, face, hair, shoes or top.
        /// Hair color and body color are not part of this test.
        /// </summary>
        public bool CheckCurrentItems(string id)
        {
            return CheckItem(CurrentAccessories, id) ||
                CheckItem(CurrentBottom, id) ||
                CheckItem(CurrentFaces, id) ||
                CheckItem(CurrentHairs, id) ||
                CheckItem(CurrentShoes, id) ||
                CheckItem(CurrentTop, id);
        }

        /// <summary>
        /// Same test against the staged values. A category with nothing staged matches only an id
        /// of "None".
        /// </summary>
        public bool CheckWantedtItems(string id)
        {
            return CheckItem(WantedAccessories, id) ||
                CheckItem(WantedBottom, id) ||
                CheckItem(WantedFaces, id) ||
                CheckItem(WantedHairs, id) ||
                CheckItem(WantedShoes, id) ||
                CheckItem(WantedTop, id);
        }

        /// <summary>
        /// Matches by enum member name, so id must be the exact, case-sensitive name.
        /// </summary>
        private bool CheckItem<T>(T item, string id)
        {
            return item.ToString() == id;
        }

        #region Wanted

        #region Hairs
        public Hairs GetSelectedHairs()
        {
            // Returns the staged hair if there is one, otherwise the committed one.
            return WantedHairs == Hairs.None ? CurrentHairs : WantedHairs;
        }

        public Hairs GetCurrentHairs()
        {
            return CurrentHairs;
        }
        /// <summary>
        /// With wanted true and a key other than Current, the key is staged. Otherwise, when wanted
        /// is false or the key is already Current, the key becomes Current and any staged choice is
        /// dropped, so picking the equipped item again cancels a preview. Example: with Current A,
        /// SetHairs(B, true) stages B and sends B, then SetHairs(A, true) clears the stage and
        /// sends A. Staging None behaves like clearing.
        /// </summary>
        public void SetHairs(Hairs key, bool wanted)
        {
            if (wanted && key != CurrentHairs)
            {
                WantedHairs = key.ToString().GetEnumFromString<Hairs>();
            }
            else
            {
                CurrentHairs = key.ToString().GetEnumFromString<Hairs>();
                WantedHairs = Hairs.None;
            }
            NewHairs.CallAction(WantedHairs == Hairs.None ? CurrentHairs : WantedHairs);
        }

        /// <summary>
        /// Returns the stored list itself, so a caller's edits change the collection this object
        /// uses.
        /// </summary>
        public List<Hairs> GetAllHairs()
        {
            return AllHairs;
        }

        /// <summary>
        /// Replaces the hair list contents with the parsed keys.
        /// </summary>
        public void SetAllHairs(List<string> keys)
        {
            InputEnumList(keys, AllHairs);
        }
        #endregion

        #region Faces
        /// <summary>
        /// Staged face if any, otherwise the committed one.
        /// </summary>
        public Faces GetSelectedFaces()
        {
            return WantedFaces == Faces.None ? CurrentFaces : WantedFaces;
        }
        public Faces GetCurrentFaces()
        {
            return CurrentFaces;
        }
        /// <summary>
        /// Same staging rules as SetHairs, applied to faces and reported through NewFace.
        /// </summary>
        public void SetCurrentFaces(Faces key, bool wanted)
        {
            if (wanted && key != CurrentFaces)
            {
                WantedFaces = key.ToString().GetEnumFromString<Faces>();
            }
            else
            {
                CurrentFaces = key.ToString().GetEnumFromString<Faces>();
                WantedFaces = Faces.None;
            }
            NewFace.CallAction(WantedFaces == Faces.None ? CurrentFaces : WantedFaces);
        }

        public List<Faces> GetAllFaces()
        {
            return AllFaces;
        }

        /// <summary>
        /// Replaces the face list contents with the parsed keys.
        /// </summary>
        public void SetAllFaces(List<string> keys)
        {
            InputEnumList(keys, AllFaces);
        }
        #endregion

        #region Top
        /// <summary>
        /// Staged top if any, otherwise the committed one.
        /// </summary>
        public Top GetSelectedTop()
        {
            return WantedTop == Top.None ? CurrentTop : WantedTop;
        }
        public Top GetCurrentTop()
        {
            return CurrentTop;
        }
        /// <summary>
        /// Same staging rules as SetHairs, applied to tops and reported through NewTop.
        /// </summary>
        public void SetCurrentTop(Top key, bool wanted)
        {
            if (wanted && key != CurrentTop)
            {
                WantedTop = key.ToString().GetEnumFromString<Top>();
            }
            else
            {
                CurrentTop = key.ToString().GetEnumFromString<Top>();
                WantedTop = Top.None;
            }

            NewTop.CallAction(WantedTop == Top.None ? CurrentTop : WantedTop);
        }

        public List<Top> GetAllTop()
        {
            return AllTop;
        }

        /// <summary>
        /// Replaces the top list contents with the parsed keys.
        /// </summary>
        public void SetAllTop(List<string> keys)
        {
            InputEnumList(keys, AllTop);
        }
        #endregion

        #region Bottom
        /// <summary>
        /// Staged bottom if any, otherwise the committed one.
        /// </summary>
        public Bottom GetSeletedBottom()
        {
            return WantedBottom == Bottom.None ? CurrentBottom : WantedBottom;
        }
        public Bottom GetCurrentBottom()
        {
            return CurrentBottom;
        }
        /// <summary>
        /// Same staging rules as SetHairs, applied to bottoms and reported through NewBottom.
        /// </summary>
        public void SetCurrentBottom(Bottom key, bool wanted)
        {
            if (wanted && key != CurrentBottom)
            {
                WantedBottom = key.ToString().GetEnumFromString<Bottom>();
            }
            else
            {
                CurrentBottom = key.ToString().GetEnumFromString<Bottom>();
                WantedBottom = Bottom.None;
            }

            NewBottom.CallAction(WantedBottom == Bottom.None ? CurrentBottom : WantedBottom);
        }

        public List<Bottom> GetAllBottom()
        {
            return AllBottom;
        }

        /// <summary>
        /// Replaces the bottom list contents with the parsed keys.
        /// </summary>
        public void SetAllBottom(List<string> keys)
        {
            InputEnumList(keys, AllBottom);
        }
        #endregion

        #region Shoes
        /// <summary>
        /// Staged shoes if any, otherwise the committed ones.
        /// </summary>
        public Shoes GetSelectedShoes()
        {
            return WantedShoes == Shoes.None ? CurrentShoes : WantedShoes;
        }
        public Shoes GetCurrentShoes()
        {
            return CurrentShoes;
        }
        /// <summary>
        /// Same staging rules as SetHairs, applied to shoes and reported through NewShoes.
        /// </summary>
        public void SetCurrentShoes(Shoes key, bool wanted)
        {
            if (wanted && key != CurrentShoes)
            {
                WantedShoes = key.ToString().GetEnumFromString<Shoes>();
            }
            else
            {
                CurrentShoes = key.ToString().GetEnumFromString<Shoes>();
                WantedShoes = Shoes.None;
            }
            NewShoes.CallAction(WantedShoes == Shoes.None ? CurrentShoes : WantedShoes);
        }
        public List<Shoes> GetAllShoes()
        {
            return AllShoes;
        }

        /// <summary>
        /// Replaces the shoes list contents with the parsed keys.
        /// </summary>
        public void SetAllShoes(List<string> keys)
        {
            InputEnumList(keys, AllShoes);
        }
        #endregion

        #region Accessories
        /// <summary>
        /// Staged accessory if any, otherwise the committed one.
        /// </summary>
        public Accessories GetSelectedAccessories()
        {
            return WantedAccessories == Accessories.None ? CurrentAccessories : WantedAccessories;
        }
        public Accessories GetCurrentAccessories()
        {
            return CurrentAccessories;
        }
        /// <summary>
        /// Same staging rules as SetHairs, applied to accessories and reported through
        /// NewAccessories.
        /// </summary>
        public void SetCurrentAccessories(Accessories key, bool wanted)
        {
            if (wanted && key != CurrentAccessories)
            {
                WantedAccessories = key.ToString().GetEnumFromString<Accessories>();
            }
            else
            {
                CurrentAccessories = key.ToString().GetEnumFromString<Accessories>();
                WantedAccessories = Accessories.None;
            }

            NewAccessories.CallAction(WantedAccessories == Accessories.None ? CurrentAccessories : WantedAccessories);
        }

        public List<Accessories> GetAllAccessories()
        {
            return AllAccessories;
        }

        /// <summary>
        /// Replaces the accessory list contents with the parsed keys.
        /// </summary>
        public void SetAllAccessories(List<string> keys)
        {
            InputEnumList(keys, AllAccessories);
        }
        #endregion

        #region HairsColors
        /// <summary>
        /// Unlike GetCurrentHairs, this returns the staged hair color when there is one and falls
        /// back to Current, so it behaves like the Selected getters of other categories.
        /// </summary>
        public HairsColors GetCurrentHairsColors()
        {
            return WantedHairsColors == HairsColors.None ? CurrentHairsColors : WantedHairsColors;
        }

        /// <summary>
        /// Same staging rules as SetHairs, applied to hair color and reported through NewHairColor.
        /// </summary>
        public void SetCurrentHairsColors(HairsColors key, bool wanted)
        {
            if (wanted && key != CurrentHairsColors)
            {
                WantedHairsColors = key.ToString().GetEnumFromString<HairsColors>();
            }
            else
            {
                CurrentHairsColors = key.ToString().GetEnumFromString<HairsColors>();
                WantedHairsColors = HairsColors.None;
            }
            NewHairColor.CallAction(WantedHairsColors == HairsColors.None ? CurrentHairsColors : WantedHairsColors);
        }

        public List<HairsColors> GetAllHairsColors()
        {
            return AllHairsColors;
        }

        /// <summary>
        /// Replaces the hair color list contents with the parsed keys.
        /// </summary>
        public void SetAllHairsColors(List<string> keys)
        {
            InputEnumList(keys, AllHairsColors);
        }
        #endregion

        #region BodyColors
        /// <summary>
        /// Like GetCurrentHairsColors, prefers the staged body color over the committed one.
        /// </summary>
        public BodyColors GetCurrentBodyColors()
        {
            return WantedBodyColors == BodyColors.None ? CurrentBodyColors : WantedBodyColors;
        }

        /// <summary>
        /// Same staging rules as SetHairs, applied to body color and reported through NewBodyColor.
        /// </summary>
        public void SetCurrentBodyColors(BodyColors key, bool wanted)
        {
            if (wanted && key != CurrentBodyColors)
            {
                WantedBodyColors = key.ToString().GetEnumFromString<BodyColors>();
            }
            else
            {
                CurrentBodyColors = key.ToString().GetEnumFromString<BodyColors>();
                WantedBodyColors = BodyColors.None;
            }
            NewBodyColor.CallAction(WantedBodyColors == BodyColors.None ? CurrentBodyColors : WantedBodyColors);
        }

        public List<BodyColors> GetAllBodyColors()
        {
            return AllBodyColors;
        }

        /// <summary>
        /// Replaces the body color list contents with the parsed keys.
        /// </summary>
        public void SetAllBodyColors(List<string> keys)
        {
            InputEnumList(keys, AllBodyColors);
        }
        #endregion

        #endregion
    }
}
