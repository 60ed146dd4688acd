/*
 * Three static, assignable message strings on a MonoBehaviour type, read without creating any
 * instance.
 */
using UnityEngine;


namespace Assets.NetworkApi.Scripts.Api
{
    public class Strings : MonoBehaviour
    {
        public static string ERROR = "Внутренняя ошибка.";
        public static string NOSESSIONID = "Ошибка сессии.";
        public static string ERROR_PARSER = "Ошибка парсера.";
    }
}
