/*
 * Holds the register, login and IP strings read from IP.json.
 */
using UnityEngine;

[System.Serializable]
public class UrlData
{
    public string register;
    public string logIn;
    public string ip;
}
