/*
 * Selects from GameResources.dictImages every image whose tags all appear in a requested tag list
 * and returns their URL pairs, in dictionary enumeration order.
 */
using UnityEngine;
using System;
using Assets.AR_RPG.Scripts.GameInformation;

namespace Assets.AR_RPG.Scripts.Utils
{
    public class ImageDictionaryParser:MonoBehaviour
    {
        [Serializable]
        public class SomeUrls
        {
            public string url;
            public string url_shine;
        }

        public static SomeUrls[] SearchImageUrlWithTags(string[] tags)
        {
            SomeUrls[] resultUrls = new SomeUrls[0];

            foreach (var images in GameResources.dictImages)
            {
                if (TagVerification(tags, images.Value.tags) == true)
                {
              
                    // The result array grows by one slot per match; url_shine stays null when the
                    // source value is null or empty.
                    Array.Resize(ref resultUrls, resultUrls.Length + 1);
                    resultUrls[resultUrls.Length - 1] = new SomeUrls();
                    resultUrls[resultUrls.Length - 1].url = images.Value.url;
                    if (string.IsNullOrEmpty(images.Value.url_shine) == false)
                        resultUrls[resultUrls.Length - 1].url_shine = images.Value.url_shine;
                }
            }
            return resultUrls;
        }

        /// <summary>
        /// True when each tag of the image is among the input tags; an image with no tags matches
        /// any input, and an empty input matches only tagless images.
        /// </summary>
        private static bool TagVerification(string[] inputTags, string[] currentTags)
        {
            // For input {"a","b"}, an image tagged {"a"} passes and one tagged {"a","c"} fails at
            // "c".
            foreach (string tag in currentTags)
            {
                if (CheckCurrentTag(tag, inputTags) == false)
                {
                    return false;
                }
            }
            return true;
        }

        private static bool CheckCurrentTag(string currentTag, string[] inputTags)
        {
            foreach (string inputTag in inputTags)
            {
                if (inputTag == currentTag)
                    return true;
            }
            return false;
        }
    }
}
