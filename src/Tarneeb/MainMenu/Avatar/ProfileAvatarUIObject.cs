/*
 * Shows one player's avatar on a tk2d sprite. AvatarRequest stores the player ID and asks
 * ProfileAvatarManager, which answers through DownloadCompleteCallback. While enabled it listens
 * to OnAvatarChanged and re-requests when its own player's avatar changes; OnDisable stops
 * listening and deregisters it from the manager.
 */
using UnityEngine;

namespace Tarneeb.MainMenu.Avatar
{
    [System.Serializable]
    public class ProfileAvatarUIObject : MonoBehaviour
    {
        #region Serialized Variables
        [SerializeField]
        private tk2dSpriteCollectionData avatarSpriteCollection;
        [SerializeField]
        private MeshRenderer meshRenderer;
        [SerializeField]
        private tk2dSprite avatarSprite;
        public int avatarWidth = 160;
        public int avatarHeight = 160;
        [SerializeField]
		private string relatedPlayerID = string.Empty;

		#endregion


		#region Life Cycle
		void OnEnable()
        {
            if(avatarSprite == null)
            {
                avatarSprite = GetComponent<tk2dSprite>();
            }

            meshRenderer = GetComponent<MeshRenderer>();

            if (avatarSprite.Collection == null)
            {
                tk2dSpriteCollectionData spriteCollection = ProfileAvatarManager.Instance.defaultAvatarsCollection;
                // With no collection yet, sprite 12 of the default collection serves as a
                // placeholder.
                avatarSprite.SetSprite(spriteCollection, 12);
            }

			ProfileAvatarManager.OnAvatarChanged += OnAvatarChanged;
			
		}

		void OnDisable()
        {
            // Deregistration is skipped once the manager is gone or destroyed.
            if(ProfileAvatarManager.Instance != null)
            {
                ProfileAvatarManager.Instance.RemoveUIObject(this);
            }

			ProfileAvatarManager.OnAvatarChanged -= OnAvatarChanged;
		}
		#endregion

		public void AvatarRequest(string playerID)
        {
            relatedPlayerID = playerID;
			ProfileAvatarManager.Instance.GetPlayerAvatar(this, playerID);
        }

        public void DownloadCompleteCallback(tk2dSpriteCollectionData collection, string spriteName = "")
        {
            avatarSpriteCollection = collection;
            avatarSprite.SetSprite(collection, spriteName);
        }

		public void SetSprite(int spriteID)
        {
            avatarSprite.SetSprite(spriteID);
        }

		public void SetSprite(string spriteName)
		{
			avatarSprite.SetSprite(spriteName);
		}

        public void SetScale(Vector3 scale)
        {
            avatarSprite.transform.localScale = scale;
        }

		private void OnAvatarChanged(string playerID)
		{
            if(relatedPlayerID == playerID)
            {
				// Each re-request adds another registration entry in the manager.
				ProfileAvatarManager.Instance.GetPlayerAvatar(this, playerID);
			}
		}
	}
}
