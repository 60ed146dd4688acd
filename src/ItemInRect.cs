/*
 * Every frame, compares each listed RectTransform's world rectangle with the mask's and logs a
 * message for each one that overlaps it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemInRect : MonoBehaviour
{
    public RectMask2D mask;
    public Canvas canves;

    public RectTransform[] rects;

    private void Update()
    {
        Vector3[] maskCorners = new Vector3[4];
        mask.rectTransform.GetWorldCorners(maskCorners);
        Rect maskRect = GetWorldRect(mask.rectTransform, mask.rectTransform.localScale);

        foreach (RectTransform rt in rects)
        {
            Rect r = GetWorldRect(rt, rt.localScale);

            if (r.Overlaps(maskRect))
            {
                Debug.Log("Ok");
            }
        }
    }

    /// <summary>
    /// Builds the rectangle from the bottom-left world corner and the local size times the scale; a
    /// 100 by 50 rect at scale 2 gives 200 by 100.
    /// </summary>
    Rect GetWorldRect(RectTransform rt, Vector2 scale)
    {
        // Convert the rectangle to world corners and grab the bottom left
        Vector3[] corners = new Vector3[4];
        rt.GetWorldCorners(corners);
        Vector3 p0 = corners[0];

        // Rescale the size by the given scale
        Vector2 size = new Vector2(scale.x * rt.rect.size.x, scale.y * rt.rect.size.y);

        return new Rect(p0, size);
    }
}
