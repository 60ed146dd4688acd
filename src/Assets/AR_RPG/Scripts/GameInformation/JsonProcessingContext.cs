/*
 * Pairs a data file's URL with the parser for its text, and keeps the downloaded text plus a
 * per-file image preload flag.
 */
using System;

namespace Assets.AR_RPG.Scripts.GameInformation
{
    public class JsonProcessingContext
    {
        public string jsonUrl;

        public Action<string> action;
        public string loadedJson;
        public bool preloadHalfImages;

        public JsonProcessingContext(string jsonUrl, Action<string> action, bool preloadHalfImages = false)
        {
            this.jsonUrl = jsonUrl;
            this.action = action;
            this.preloadHalfImages = preloadHalfImages;
        }
    }
}
