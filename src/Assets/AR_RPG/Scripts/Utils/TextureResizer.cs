/*
 * Static helpers that rescale textures on the GPU and show them in UI Images with a matching
 * aspect ratio.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Utils
{
    public class TextureResizer : MonoBehaviour {
        
        /// <summary>
        /// Fits the longer side to maxSizeTexture. For example, a 400x200 (w x h) texture with 100
        /// gives ratio 0.5, height 50 and width 100.
        /// </summary>
        public static Texture2D ResizeTexture(Texture2D tex, float maxSizeTexture)
        {
            float ratio = (float)tex.height/(float)tex.width;

            if (tex.height >= tex.width)
                tex = Resize(tex, (int)maxSizeTexture, (int)(maxSizeTexture/ratio));
            else
                tex = Resize(tex, (int)(ratio*maxSizeTexture),(int)maxSizeTexture);

            return tex;
        }

        /// <summary>
        /// Takes height before width. Blits into a temporary render texture and reads it back, then
        /// restores the active target and releases the temporary. The source texture is left with
        /// Point filtering.
        /// </summary>
        public static Texture2D Resize(Texture2D source, int newHeight, int newWidth) {
            source.filterMode = FilterMode.Point;
            RenderTexture rt = RenderTexture.GetTemporary(newWidth, newHeight);
            rt.filterMode = FilterMode.Point;
            RenderTexture.active = rt;
            Graphics.Blit( source, rt );
            Texture2D nTex = new Texture2D(newWidth, newHeight);
            nTex.ReadPixels(new Rect(0, 0, newWidth, newHeight), 0, 0);
            nTex.Apply();
            RenderTexture.active = null;
            RenderTexture.ReleaseTemporary(rt);
            return nTex;
        }

        public static void SetSprite(Texture2D tex, Image image, Vector2 startSize)
        {
            Rect rec = new Rect(0, 0, tex.width, tex.height);
            image.sprite = Sprite.Create(tex, rec, new Vector2(0.5f, 0.5f));

            float ratio = (float)tex.height/(float)tex.width;

            // Portrait keeps startSize.x and scales y by the ratio; landscape keeps y. For
            // example, start (100,100) with a 200x100 (w x h) texture gives (200,100).
            if (tex.height >= tex.width)
                image.rectTransform.sizeDelta = new Vector2(startSize.x, startSize.y*ratio);
            else
                image.rectTransform.sizeDelta = new Vector2(startSize.x/ratio, startSize.y);
        }
    }
}
