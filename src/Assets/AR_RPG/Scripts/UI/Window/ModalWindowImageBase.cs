/*
 * Shows a window image in two stages. SetImage at once shows a cached small version or the default
 * sprite. It then schedules the full image to download from the server when the show animation
 * ends. The stored load callback lets a later SetImage cancel a pending download.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.UI.Window
{
    /// <summary>
    /// Модалка с картинкой для такого типа окон, которые сначала загружают маленькую картинку, а потом загружают картинку из сервера
    /// </summary>
    public class ModalWindowImageBase : ModalWindowBase
    {
        public Image imageItem;
        /// <summary>
        /// Captured from imageItem the first time a small image is set, and used whenever no cached
        /// small image exists.
        /// </summary>
        Sprite defaultSprite;

        Action<Sprite, bool> OnEndLoadSprite;

        protected void SetImage(string urlImage)
        {
            Utils.ImageDowloader.StopLoad(OnEndLoadSprite);
            SetSmallImage(urlImage);
            OnEndAnimationShow = () => { LoadAndSetNormalImage(urlImage); };
        }

        private void SetSmallImage(string urlImage)
        {
            if (defaultSprite == null)
            {
                defaultSprite = imageItem.sprite;
            }

            var urlSmallImage = GlobalApiValues.CreateUrlSmallImage(urlImage);
            var findSprite = Utils.ImageDowloader.GetFromCache(urlSmallImage);
            if (findSprite)
            {
                SetSprite(findSprite);
            }
            else
            {
                SetSprite(defaultSprite);
            }
        }

        protected void SetDefaultSprite()
        {
            SetSprite(defaultSprite);
        }

        private void LoadAndSetNormalImage(string urlImage)
        {
            var url = GlobalApiValues.GetUrlWithRootServer(urlImage);
            OnEndLoadSprite = (sprite, isOk) =>
            {
                // A failed load keeps the small or default sprite shown.
                if (isOk)
                {
                    SetSprite(sprite);
                }
            };

            Utils.ImageDowloader.LoadImage(url, OnEndLoadSprite);
        }

        /// <summary>
        /// Virtual so subclasses can change how a loaded sprite is applied.
        /// </summary>
        protected virtual void SetSprite(Sprite sprite)
        {
            imageItem.sprite = sprite;
        }
    }
}
