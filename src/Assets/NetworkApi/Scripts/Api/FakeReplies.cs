/*
 * Returns canned reply text from inspector-assigned text assets. The first asset whose name, minus
 * extension, appears case-insensitively inside the URL prefix wins. An empty string means no
 * match.
 */
using System.IO;
using UnityEngine;

namespace Assets.NetworkApi.Scripts.Api
{
    public class FakeReplies : MonoBehaviour
    {
        public UnityEngine.TextAsset[] textFakeReplies;

        public string FindFakeReplies(string urlPrefix)
        {
            foreach (var textAsset in textFakeReplies)
            {
                var fileName = Path.GetFileNameWithoutExtension(textAsset.name);
                // For example, an asset named "Login" matches the prefix "/auth/login/".
                if (urlPrefix.ToLower().Contains(fileName.ToLower()))
                    return textAsset.text;
            }

            return string.Empty;
        }

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }
    }
}
