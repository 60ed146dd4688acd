/*
 * Shows a character's name and status icon above its map model. SetInfo caches the map camera and
 * writes the name, shortening it past the configured limit. It also picks the status sprite whose
 * status matches the character's sScreen stat. Update then keeps the label turned toward the
 * camera.
 */
using System.Linq;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.NewMap;
using TMPro;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.Objects.Markers
{
    public class InfoStatusCharacter : MonoBehaviour
    {
        public SpriteRenderer spriteRenderStatus;
        public TextMeshPro textInfo;
        public StatusImagesScriptableObject statusImages;

        private Camera mapCamera;

        public void SetInfo(CharInfo charInfo)
        {
            mapCamera = MapCamera.mapCamera;

            SetName(charInfo);
            SetImageStatus(charInfo);
        }

        /// <summary>
        /// An empty status, a missing table or an unmatched status clears the sprite.
        /// </summary>
        private void SetImageStatus(CharInfo charInfo)
        {
            var status = charInfo.stats.GetString(GameInformation.StatNames.sScreen);

            if (!string.IsNullOrEmpty(status))
            {
                if (statusImages != null && statusImages.statusToSprite != null)
                {
                    var statusEntry = statusImages.statusToSprite.FirstOrDefault(x => x.status == status);

                    if (statusEntry != null)
                    {
                        spriteRenderStatus.sprite = statusEntry.sprite;
                        return;
                    }
                }
            }

            spriteRenderStatus.sprite = null;
        }

        private void SetName(CharInfo charInfo)
        {
            var name = charInfo.stats.GetString("name");

            if (!string.IsNullOrEmpty(name))
            {
                // Keeps the first maxCountLettersInNameToMap characters and appends an ellipsis;
                // an empty name shows a question mark.
                if (name.Length > GlobalValues.maxCountLettersInNameToMap)
                {
                    name = name.Substring(0, GlobalValues.maxCountLettersInNameToMap) + "...";
                }

                textInfo.text = name;
            }
            else
            {
                textInfo.text = "?";
            }
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Show(bool isEnable = true)
        {
            gameObject.SetActive(isEnable);
        }

        private void Update()
        {
            if (textInfo != null && mapCamera != null)
            {
                // Points the label's forward axis directly away from the camera, the orientation
                // in which Unity text reads unmirrored.
                transform.LookAt(2*transform.position - mapCamera.transform.position);
            }
        }
    }
}
