/*
 * Supplies avatar sprites to ProfileAvatarUIObject instances. Default, bot, empty and non-friend
 * IDs get the shared default collection at once. Other requests are registered in uiObjects, then
 * served from a PNG cache under persistentDataPath/avatars or downloaded by upload ID.
 * OnBytesDownloaded writes the cache and hands off to CreateAvatarImage, which builds one circular
 * 160x160 tk2d collection per player and delivers it to every registered object with that ID.
 * SetPlayerAvatar uploads a picked image, replaces the cache and collection, and raises
 * OnAvatarChanged so objects re-request.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Tarneeb.Data;
using Tarneeb.Server.Storage;
using UnityEngine;
using VoxelBusters.NativePlugins;
using GameSparks.Api.Messages;

namespace Tarneeb.MainMenu.Avatar
{
    public class ProfileAvatarManager : MonoBehaviour
    {
		#region Events
		public delegate void AvatarChnagedAction(string id);
		public static event AvatarChnagedAction OnAvatarChanged;
		public delegate void AvatarDownloadAction(string id, byte[] data);
		public static event AvatarDownloadAction OnDownloadComplete;
		#endregion

		#region Singleton
		/// <summary>
		/// Set in Awake; the most recently awakened manager is the one reached through it.
		/// </summary>
		public static ProfileAvatarManager Instance;
        #endregion

		#region Public Variables
		public tk2dSpriteCollectionData defaultAvatarsCollection;
        #endregion

        #region Private Variables 
        private Texture2D newAvatarImage;
        private DateTime expiryPeriod;
        private string fileName = string.Empty;
        [SerializeField]
        private List<Dictionary<string, ProfileAvatarUIObject>> uiObjects = new List<Dictionary<string, ProfileAvatarUIObject>>();
        [SerializeField]
        private Dictionary<string, tk2dSpriteCollectionData> avatarsCollections = new Dictionary<string, tk2dSpriteCollectionData>();
        [SerializeField]
        private string currentPlayerID = string.Empty;
        #endregion

        #region Life Cycle
        void Awake()
        {
            Instance = this;
            // Fixed reference time for cache expiry; IsAvatarCached compares file ages against it,
            // not against the current time.
            expiryPeriod = DateTime.Now;
			currentPlayerID = PlayerData.Instance.GetId();
		}
        #endregion

        #region Get/Set
        public void GetPlayerAvatar(ProfileAvatarUIObject uiObject, string playerID)
        {
			if (playerID == AvatarTypeConfig.AVATAR_DEFAULT)
			{
				uiObject.DownloadCompleteCallback(defaultAvatarsCollection, AvatarTypeConfig.AVATAR_DEFAULT);
				return;
			}

			// Bots, empty IDs and IDs that are neither a friend nor the local player all get the
			// bot sprite and are not registered.
			if (playerID == AvatarTypeConfig.AVATAR_BOT || string.IsNullOrEmpty(playerID) || (!PlayerData.Instance.CheckFriend(playerID) && PlayerData.Instance.GetId() != playerID))
			{
				uiObject.DownloadCompleteCallback(defaultAvatarsCollection, AvatarTypeConfig.AVATAR_BOT);
				return;
			}

			// Add UI Object in DB
			Dictionary<string, ProfileAvatarUIObject> db = new Dictionary<string, ProfileAvatarUIObject>
			{
				{ playerID, uiObject }
			};
			// Every call adds a new entry, even for an already registered object and ID; entries
			// leave only through RemoveUIObject.
			uiObjects.Add(db);

			// If is cached
			if (IsAvatarCached(playerID) && (playerID != currentPlayerID || !string.IsNullOrEmpty(PlayerData.Instance.GetAvatarUploadID())))
            {
				// A friend's cache hit is always used, the local player's only while they have an
				// upload ID; if that ID is empty and their file is cached, neither branch runs and
				// the UI object keeps its current sprite.
				CreateAvatarImage(playerID, GetAvatarFromCache(playerID));
            }
            // Is Not Cached
            else if (!IsAvatarCached(playerID))
            {
				// Get Current Player Avatar
				if (playerID == currentPlayerID)
                {
                    // The local player with no upload ID is registered but gets no download, so
                    // the object keeps its current sprite.
                    if (!string.IsNullOrEmpty(PlayerData.Instance.GetAvatarUploadID()))
                    {
						DownloadManager.DownloadFile(PlayerData.Instance.GetAvatarUploadID(), OnBytesDownloaded);
                    }
                       
				}
                // Get Friend Avatar
                else
                {
					string avatarUploadId = PlayerData.Instance.GetFriend(playerID).GetAvatarUploadID();
                    if (!string.IsNullOrEmpty(avatarUploadId))
                    {
						DownloadManager.DownloadFile(avatarUploadId, OnBytesDownloaded);
					}
                    else
                    {
						int sex = PlayerData.Instance.GetFriend(playerID).GetSex();
						// Sex 0 selects the female default sprite; any other value selects the
						// male one.
						uiObject.DownloadCompleteCallback(defaultAvatarsCollection, sex == 0 ? AvatarTypeConfig.AVATAR_FEMALE : AvatarTypeConfig.AVATAR_MALE);
					}
				}
                   
            }
        }

        public void SetPlayerAvatar(string playerID)
        {
			// The picked image arrives in PickImageFinished.
			NPBinding.MediaLibrary.PickImage(eImageSource.ALBUM, 1f, PickImageFinished);
		}
		#endregion

		#region Utils
		private byte[] GetAvatarFromCache(string playerID)
		{
			string currentFolderPath = $"{Application.persistentDataPath}/avatars/";
			string fullPath = $"{currentFolderPath}{playerID}.png";

			return File.ReadAllBytes(fullPath);
		}

		private void SaveAvatarInCache(string playerID, byte[] data)
		{
			string currentFolderPath = $"{Application.persistentDataPath}/avatars/";
			string fullPath = $"{currentFolderPath}{playerID}.png";

			if (!Directory.Exists(currentFolderPath))
            {
				Directory.CreateDirectory(currentFolderPath);
			}

			File.WriteAllBytes(fullPath, data);
		}

		private void DeleteAvatarFromCache(string playerID)
		{
			string currentFolderPath = $"{Application.persistentDataPath}/avatars/";
			string fullPath = $"{currentFolderPath}{playerID}.png";

			if (File.Exists(fullPath))
            {
				File.Delete(fullPath);
			}
		}

		private bool IsAvatarCached(string playerID)
		{
			bool cacheIsValid = false;
			string currentFolderPath = $"{Application.persistentDataPath}/avatars/";
			string fullPath = $"{currentFolderPath}{playerID}.png";

			if (Directory.Exists(currentFolderPath))
			{
				string[] files = Directory.GetFiles(currentFolderPath);

				for (int i = 0; i < files.Length; i++)
				{
					// The first file whose full path contains the ID as a substring decides the
					// result.
					if (files[i].Contains(playerID))
					{
						// A file counts as valid while its last write plus one hour is not earlier
						// than expiryPeriod. Example: written at 10:00 gives 11:00; a manager
						// awakened at 10:45 keeps it, one awakened at 11:30 deletes it.
						DateTime timeExpirationFirstObject = File.GetLastWriteTime(files[i]).AddHours(1);
						int result = DateTime.Compare(expiryPeriod, timeExpirationFirstObject);

						// Invalid
						if (result > 0)
						{
							File.Delete(files[i]);
							cacheIsValid = false;
						}
						// Valid
						else
						{
							cacheIsValid = true;
						}
						break;
					}
				}
			}

			return cacheIsValid;
		}

		private void OnBytesDownloaded(string url, byte[] data)
		{
			for (int i = 0; i < uiObjects.Count; i++)
			{
				foreach (KeyValuePair<string, ProfileAvatarUIObject> pair in uiObjects[i])
				{
					// Each registered entry whose key occurs in url is saved and built.
					// CreateAvatarImage builds the collection once but delivers it to all matching
					// entries on each pass.
					if (url.Contains(pair.Key))
					{
						SaveAvatarInCache(pair.Key, data);
						CreateAvatarImage(pair.Key, data);
					}
				}
			}
		}

		public void RemoveUIObject(ProfileAvatarUIObject uiObject)
		{
			for (int i = 0; i < uiObjects.Count; i++)
			{
				if (uiObjects[i].ContainsValue(uiObject))
				{
					uiObjects.Remove(uiObjects[i]);
					// Steps back so the entry shifted into index i is checked too.
					i--;
				}
			}
		}

		private void PickImageFinished(ePickImageFinishReason reason, Texture2D image)
		{
			// If image has been picked then update.
			if (reason == ePickImageFinishReason.SELECTED)
			{
				newAvatarImage = image;

				if(newAvatarImage != null)
                {
					byte[] bytes = newAvatarImage.EncodeToPNG();

					fileName = currentPlayerID + "-avatar";

					// The upload has no callback; completion is handled by the static
					// UploadCompleteMessage listener set below, which replaces any earlier
					// listener.
					UploadManager.UploadFile(fileName, bytes, "image/png", null);

					GameSparks.Api.Messages.UploadCompleteMessage.Listener = (message) =>
					{
						if (!message.HasErrors)
						{
							PlayerData.Instance.SetAvatarUploadID(message.BaseData.GetString("uploadId"));

							if(IsAvatarCached(currentPlayerID))
                            {
								// Drops the old cached file so the new bytes saved below are what
								// later requests read.
								DeleteAvatarFromCache(currentPlayerID);
							}

							if(avatarsCollections.ContainsKey(currentPlayerID))
                            {
								// Destroy is deferred, so the entry is removed here at once;
								// ProfleCollection.OnDestroy later finds nothing left to remove.
								Destroy(avatarsCollections[currentPlayerID].gameObject);
								avatarsCollections.Remove(currentPlayerID);
							}

							SaveAvatarInCache(currentPlayerID, bytes);

							if(OnAvatarChanged != null)
                            {
								// Subscribed UI objects showing this ID call GetPlayerAvatar
								// again, which now reads the fresh cache and builds a new
								// collection.
								OnAvatarChanged.Invoke(currentPlayerID);
                            }
						}

					};
				}
                else
                {
					Debug.LogError("newAvatarImage is null");
				}
			}
		}

        private void CreateAvatarImage(string playerID, byte[] bytes)
        {
			// One collection per player; later calls only redeliver the stored one.
			if(!avatarsCollections.ContainsKey(playerID))
			{
				int width = 160;
				int height = 160;

				Texture2D tempTex = new Texture2D(width, height);
				// LoadImage resizes tempTex to the decoded image's own size, so the scaling below
				// is needed.
				tempTex.LoadImage(bytes);

				tk2dSpriteCollectionSize sizeDef = new tk2dSpriteCollectionSize();
				sizeDef.width = width;
				sizeDef.height = height;

				Texture2D tempTexScaled = ScaleTexture(tempTex, width, height);
				Destroy(tempTex);
				string[] spriteNames = new string[] { "avatar" };

				// Sprite rect and anchor are in pixels: the full 160x160 texture, anchored at its
				// centre (80, 80).
				Rect[] uvs = new Rect[] { new Rect(0, 0, width, height) };

				Vector2[] anchors = new Vector2[] {new Vector2(uvs[0].width * 0.5f, uvs[0].height * 0.5f)};

				tk2dSpriteCollectionData spriteCollection = tk2dSpriteCollectionData.CreateFromTexture(tempTexScaled,
					sizeDef,
					spriteNames,
					uvs,
					anchors);

				spriteCollection.name = string.Format("AvatarCollection-{0}", playerID);

				// Destroying the collection object then removes its dictionary entry through
				// RemoveCollection.
				ProfleCollection profleCollection = spriteCollection.gameObject.AddComponent(typeof(ProfleCollection)) as ProfleCollection;
				profleCollection.Init(playerID);

				avatarsCollections.Add(playerID, spriteCollection);
			}

			for (int i = 0; i < uiObjects.Count; i++)
			{
				foreach (KeyValuePair<string, ProfileAvatarUIObject> pair in uiObjects[i])
				{
					if (pair.Key == playerID)
					{
						pair.Value.DownloadCompleteCallback(avatarsCollections[pair.Key], "avatar");
					}
				}
			}
		}

		private Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
		{
			Texture2D texture = new Texture2D(targetWidth, targetHeight, source.format, false);
			float incX = (1.0f / targetWidth);
			float incY = (1.0f / targetHeight);

			for (int i = 0; i < texture.height; i++)
			{
				for (int j = 0; j < texture.width; j++)
				{
					// Bilinear sampling at normalised coordinates maps any source size onto the
					// target grid.
					Color newColor = source.GetPixelBilinear((float)j / (float)texture.width, (float)i / (float)texture.height);
					texture.SetPixel(j, i, newColor);
				}
			}

			Texture2D square = texture;
			// The intermediate square texture is destroyed once the circular copy exists.
			texture = MakeTextureCircle(texture);
			Destroy(square);

			texture.Apply();
			return texture;
		}

		private Texture2D MakeTextureCircle(Texture2D sourceTex)
		{
			int xSize = sourceTex.width;
			int ySize = sourceTex.height;

			float radius = sourceTex.height * 0.5f;
			float cx = sourceTex.width * 0.5f;
			float cy = sourceTex.height * 0.5f;

			Color[] cols = sourceTex.GetPixels(0, 0, sourceTex.width, sourceTex.height);

			Texture2D outputTex = new Texture2D(xSize, ySize);

			// n walks the pixels row by row; for the square 160x160 textures passed here, v is the
			// row and y the column.
			for (int n = 0; n < xSize * ySize; n++)
			{
				int v = Mathf.FloorToInt(n / (float)ySize);
				int y = Mathf.FloorToInt(n - v * ySize);

				// Pixels within radius of the centre are kept, others made transparent. Example:
				// corner (0, 0) gives 80² + 80² = 12800 > 6400, so it is cleared.
				if (radius * radius >= (y - cx) * (y - cx) + (v - cy) * (v - cy))
					outputTex.SetPixel(y, v, cols[n]);
				else
					outputTex.SetPixel(y, v, Color.clear);

			}

			outputTex.Apply();

			return outputTex;
		}

		/// <summary>
		/// Removes only the dictionary entry; the collection object is not destroyed here.
		/// </summary>
		public void RemoveCollection(string playerID)
        {
			if (avatarsCollections.ContainsKey(playerID))
			{
				avatarsCollections.Remove(playerID);
			}
		}
        #endregion

    }
}
