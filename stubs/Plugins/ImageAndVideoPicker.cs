// Stands in for the album picker plug-in (ImageAndVideoPicker): BrowseImage only opens the album; the
// Player or a test then picks a file (PickerEventListener.Pick) or cancels (PickerEventListener.Cancel).
using System;
using System.IO;
using UnityEngine;

namespace ImageAndVideoPicker
{
    public enum ImageOrientation { UNKNOWN, NORMAL }

    public static class AndroidPicker
    {
        public static bool isAlbumOpen { get; internal set; }

        public static void BrowseImage(bool cropping, int aspectX, int aspectY) { isAlbumOpen = true; }
    }

    public static class PickerEventListener
    {
        public static event Action<string, ImageOrientation> onImageSelect;
        public static event Action<string, Texture2D, ImageOrientation> onImageLoad;
        public static event Action<string> onVideoSelect;
        public static event Action<string> onError;
        public static event Action onCancel;

        /// <summary>Hook for the Player and tests: the user picks the image file at imgPath.</summary>
        public static void Pick(string imgPath)
        {
            AndroidPicker.isAlbumOpen = false;
            var tex = new Texture2D(2, 2);
            if (!File.Exists(imgPath) || !tex.LoadImage(File.ReadAllBytes(imgPath)))
            {
                if (onError != null) onError("Cannot load image " + imgPath);
                return;
            }
            if (onImageSelect != null) onImageSelect(imgPath, ImageOrientation.NORMAL);
            if (onImageLoad != null) onImageLoad(imgPath, tex, ImageOrientation.NORMAL);
        }

        /// <summary>Hook for the Player and tests: the user closes the album.</summary>
        public static void Cancel()
        {
            AndroidPicker.isAlbumOpen = false;
            if (onCancel != null) onCancel();
        }
    }
}
