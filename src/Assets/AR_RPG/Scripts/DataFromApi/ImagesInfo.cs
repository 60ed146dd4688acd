/*
 * Holds an image's tags and two URLs, a plain one and a shine one.
 */
namespace Assets.AR_RPG.Scripts.DataFromApi
{
    public class ImagesInfo
    {
        public string[] tags;
        public string url;
        public string url_shine;
    }
}
