using Assets.AR_RPG.Scripts.Utils;

namespace Assets.NetworkApi.Scripts.Api.Scripts
{
    public static class Helper
    {
        /// <summary>
        /// Lowercase hex MD5 of the UTF-8 text, as Md5Utils.Md5Sum.
        /// </summary>
        public static string Md5Sum(string strToEncrypt)
        {
            return Md5Utils.Md5Sum(strToEncrypt);
        }
    }
}
