/*
 * Assigning a sprite sets it on the image and sizes the rect by the sprite's shape; with
 * ExecuteInEditMode this also runs in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ImageAutoSetSizeAspect : MonoBehaviour
{
    public Image image;
    public RectTransform rectTransform;

    public Sprite sprite
    {
        get
        {
            return image.sprite;
        }
        set
        {
            SetImage(value);
        }
    }

    public void SetImage(Sprite sprite)
    {
        image.sprite = sprite;
        // Landscape sprites get a width delta of 400, so 512x256 gives (400, 0); square and
        // portrait sprites get (0, 400).
        if (sprite.rect.width > sprite.rect.height)
        {
            rectTransform.sizeDelta = new Vector2(400, 0);
        }
        else
        {
            rectTransform.sizeDelta = new Vector2(0, 400);
        }
    }
}
