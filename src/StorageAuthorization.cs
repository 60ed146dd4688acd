/*
 * Keeps a login and password in static fields, each encrypted under a fresh 20-character random
 * key per save, and decrypts them on request.
 */
using Assets.NetworkApi.Scripts.Api;
using System;
using UnityEngine;
using UnityEngine.UI;

public class StorageAuthorization
{
    private static string loginCrypt;
    private static string passwordCrypt;
    private static string randomPassword;

    public static bool IsSave()
    {
        return !string.IsNullOrEmpty(loginCrypt) && !string.IsNullOrEmpty(passwordCrypt);
    }

    public static void Reset()
    {
        // After Reset, IsSave and GetData both report false until the next successful SaveData.
        loginCrypt = string.Empty;
        passwordCrypt = string.Empty;
    }

    public static bool SaveData(string loginIn, string passwordIn)
    {
        // Empty input is refused before anything changes, so a pair saved earlier survives.
        if (string.IsNullOrEmpty(loginIn) || string.IsNullOrEmpty(passwordIn)) { return false; }

        try
        {
            CryptographyUtils.CreateKays();

            randomPassword = CryptographyUtils.RandomString(20);
            loginCrypt = CryptographyUtils.Encrypt(loginIn, randomPassword);
            passwordCrypt = CryptographyUtils.Encrypt(passwordIn, randomPassword);
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    public static bool GetData(ref string loginIn, ref string passwordIn)
    {
        // With nothing stored, the ref values are untouched; if the second Decrypt throws, loginIn
        // has already been overwritten.
        if (string.IsNullOrEmpty(loginCrypt) || string.IsNullOrEmpty(passwordCrypt)) { return false; }

        try
        {
            loginIn = CryptographyUtils.Decrypt(loginCrypt, randomPassword);
            passwordIn = CryptographyUtils.Decrypt(passwordCrypt, randomPassword);
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }
}
