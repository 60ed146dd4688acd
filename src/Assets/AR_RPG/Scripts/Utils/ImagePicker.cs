/*
 * Lets the user pick a photo through the ImageAndVideoPicker plugin, prepares it according to
 * type, shows it in targetImage and passes it on as Base64 PNG text. Picker events are subscribed
 * while the component is enabled; a loaded image goes through StartUploadImage, which resizes an
 * avatar or frames a gerb, fits the sprite to the size recorded in Awake, and invokes imgSelected.
 */
using ImageAndVideoPicker;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Utils
{
    public class ImagePicker : MonoBehaviour
    {
        public enum TypeOfImages
        {
            avatar,
            gerb
        }

        /// <summary>
        /// SampleTexture 
        /// </summary>
        public Texture2D testTexture;

        UnityEngine.Vector2 sizeTargetSprite = new UnityEngine.Vector2();

        public TextureMerger merger;

        public TypeOfImages type;

        public Image targetImage;

        public Action<string> imgSelected;

        void Awake()
        {
            // Captured once, before any picked sprite is assigned, so each new picture is fitted
            // to the image's original size.
            sizeTargetSprite = targetImage.rectTransform.sizeDelta;
        }

        /// <summary>
        /// ALWAYS add handlers
        /// </summary>
        void OnEnable()
        {
            // The picker events are static, so handlers added here must be removed in OnDisable or
            // they keep referencing a disabled or destroyed component.
            PickerEventListener.onImageSelect += OnImageSelect;
            PickerEventListener.onImageLoad += OnImageLoad;
            PickerEventListener.onVideoSelect += OnVideoSelect;
            PickerEventListener.onError += OnError;
            PickerEventListener.onCancel += OnCancel;
        }

        /// <summary>
        /// ALWAYS remove handlers
        /// </summary>
        void OnDisable()
        {
            PickerEventListener.onImageSelect -= OnImageSelect;
            PickerEventListener.onImageLoad -= OnImageLoad;
            PickerEventListener.onVideoSelect -= OnVideoSelect;
            PickerEventListener.onError -= OnError;
            PickerEventListener.onCancel -= OnCancel;
        }

        

        void OnImageSelect(string imgPath, ImageAndVideoPicker.ImageOrientation imgOrientation)
        {
            Debug.Log("Image Location : " + imgPath);
        }

        void OnImageLoad(string imgPath, Texture2D tex, ImageAndVideoPicker.ImageOrientation imgOrientation)
        {
            StartUploadImage(tex);
        }

        void OnVideoSelect(string vidPath)
        {
            Debug.Log("Video Location : " + vidPath);
            Handheld.PlayFullScreenMovie("file://" + vidPath, Color.blue, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFill);
        }

        void OnError(string errorMsg)
        {
            Debug.Log("Error : " + errorMsg);
        }

        void OnCancel()
        {
            Debug.Log("Cancel by user");
        }

        /// <summary>
        /// UI button Open album
        /// </summary>
        public void BrowseImage()
        {
            ImageAndVideoPicker.AndroidPicker.BrowseImage(false, 1, 1);
        }

        void StartUploadImage(Texture2D tex)
        {
            switch (type)
            {
                case TypeOfImages.avatar:
                    // Avatars are resized with a value of 600; gerb textures go through the merger
                    // to get a frame.
                    tex = TextureResizer.ResizeTexture(tex, 600.0f);
                    break;
                case TypeOfImages.gerb:
                    tex = merger.CreateTextureWithFrame(tex);
                    break;
            }

            TextureResizer.SetSprite(tex, targetImage, sizeTargetSprite);

            // imgSelected is called without a null check, so a handler must be assigned before an
            // image is loaded.
            imgSelected(Convert.ToBase64String(tex.EncodeToPNG()));
        }
    }
}
