/*
 * Turns any picture into a framed, mask-shaped texture. It scales the image to cover the mask,
 * crops its centre to the mask size, clears every pixel the mask leaves transparent, then paints
 * the frame into those cleared pixels. CreateTextureWithFrame chains these steps in that order.
 * The mask and frame must be readable, and the frame is sampled at the same coordinates as the
 * mask.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Utils
{
    public class TextureMerger : MonoBehaviour
    {
        public Texture2D mask;
        public Texture2D frame;

        public Texture2D CreateTextureWithFrame(Texture2D inputTexture)
        {
            return this.AddFrame(this.CreateMaskForm(this.ResizeImageToMask(inputTexture)));
        }

        /// <summary>
        /// Portrait or square images are scaled to the mask width and landscape ones to the mask
        /// height, keeping aspect. For example, a 200x400 (w x h) image with a 100x100 mask becomes
        /// 100x200, and CutTexture then keeps rows 50 to 149.
        /// </summary>
        public Texture2D ResizeImageToMask(Texture2D inputTexture)
        {
            float ratio = (float)inputTexture.height / (float)inputTexture.width;

            if (inputTexture.height >= inputTexture.width)
                inputTexture = TextureResizer.Resize(inputTexture, (int)(this.mask.width * ratio), this.mask.width);
            else
                inputTexture = TextureResizer.Resize(inputTexture, this.mask.height, (int)(this.mask.height / ratio));

            return this.CutTexture(inputTexture);
        }

        public Texture2D CutTexture(Texture2D inputTexture)
        {
            Texture2D result = new Texture2D(this.mask.width, this.mask.height);
            // These offsets centre the crop window inside the larger input.
            int firstPixelX = (inputTexture.width - this.mask.width)/2;
            int firstPixelY = (inputTexture.height - this.mask.height)/2;

            for (int y = 0; y < result.height; y++)
            {
                for (int x = 0; x < result.width; x++)
                {
                    result.SetPixel(x, y, inputTexture.GetPixel(firstPixelX + x, firstPixelY + y));
                }
            }

            result.Apply();

            return result;
        }

        public Texture2D CreateMaskForm(Texture2D inputTexture)
        {
            inputTexture = TextureResizer.Resize(inputTexture, this.mask.height, this.mask.width);

            Texture2D result = new Texture2D(inputTexture.width, inputTexture.height);

            for (int y = 0; y < result.height; y++)
            {
                for (int x = 0; x < result.width; x++)
                {
                    // Any mask alpha above zero keeps the image pixel. Fully transparent mask
                    // pixels become transparent black, which AddFrame later fills.
                    if (this.mask.GetPixel(x, y).a > 0)
                        result.SetPixel(x, y, inputTexture.GetPixel(x, y));
                    else
                        result.SetPixel(x, y, new Color(0, 0, 0, 0));
                }
            }

            result.Apply();

            return result;
        }

        public Texture2D AddFrame(Texture2D inputTexture)
        {
            for (int y = 0; y < inputTexture.height; y++)
            {
                for (int x = 0; x < inputTexture.width; x++)
                {
                    // Frame pixels are written into inputTexture itself, so the texture passed in
                    // is changed and returned, not copied.
                    if (inputTexture.GetPixel(x, y).a == 0f)
                        inputTexture.SetPixel(x, y, this.frame.GetPixel(x, y));
                }
            }

            inputTexture.Apply();

            return inputTexture;
        }
    }
}
