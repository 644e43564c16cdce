/*
 * Builds one request: fields added by key go into a JSON object, the account is added, and the
 * result is serialised, RSA-encrypted with the embedded public key and Base64-encoded as the POST
 * body. BaseInfo<T> is the response shape that NetworkMng deserialises before calling the callback
 * with data, code and message.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using UnityEngine;

public class BaseInfo<T>
{
    public int code;
    public string msg;
    public T data;
}


public class NetworkRequest<T>
{
    public Action<T, int, string> callBack;
    public string url;
    public bool isDebug;

    private JsonData data = new JsonData();

    public NetworkRequest(string url, Action<T, int, string> callBack, bool isDebug = false)
    {
        this.isDebug = isDebug;
        this.url = url;
        this.callBack = callBack;
    }

    public void AddKeyValue(string key, string value)
    {
        // Adding the same key again overwrites the earlier value.
        data[key] = value;
    }

    public void AddKeyValue(string key, int value)
    {
        data[key] = value;
    }

    public void AddKeyValue(string key, float value)
    {
        data[key] = value;
    }

    /// <summary>
    /// An RSA public key in the XML form that FromXmlString reads; it is used here only to encrypt.
    /// </summary>
    static string key =
        @"
<RSAKeyValue>
  <Modulus>
    5KaI8l7xplShIEB0PwgmMRX/3uGG9BDLPN6wbMmkkO7H1mIOXWB/Jdcl4/IMEuUDvUQyv3P+erJwZ1rvNstohXdhp2G7IqOzH6d3bj3Z6vBvsXP1ee1SgqUNrjX2dn02hMJ2Swt4ry3n3wEWusaWmev4CSteSKGHhBn5j2Z5B+CBOqPzKPp2Hh23jnIH8LSbXmW0q85a851BPwmgGEan5HBPq04QUjo6SQsW/7dLaaAXfUTYETe0HnpLaimcHl741ftGyrQvpkmqF93WiZZXwlcDHSprf8yW0L0KA5jIwq7qBeu/H/H5vm6yVD5zvUIsD7htX0tIcXeMVAmMXFLX35duvYDpTYgO+DsMgk2Q666j6OcEDVWNBDqGHc+uPvYzVF6wb3w3qbsqTnD0qb/pWxpEdgK2BMVz+IPwdP6hDsDRc67LVftYqHJLKAfQt5T6uRImDizGzhhfIfJwGQxI7TeJq0xWIwB+KDUbFPfTcq0RkaJ2C5cKIx08c7lYhrsPXbW+J/W4M5ZErbwcdj12hrfV8TPx/RgpJcq82otrNthI3f4QdG4POUhdgSx4TvoGMTk6CnrJwALqkGl8OTfPKojOucENSxcA4ERtBw4It8/X39Mk0aqa8/YBDSDDjb+gCu/Em4yYvrattNebBC1zulK9uJIXxVPi5tNd7KlwLRM=
  </Modulus>
  <Exponent>AQAB</Exponent>
</RSAKeyValue>";

    /// <summary>
    /// 转换请求
    /// </summary>
    /// <returns></returns>
    public string ToByte()
    {
        // Set on every call, overwriting any account key the caller added.
        data["account"] = GameInfo.accountInfo.account;
        string json = data.ToJson();

        if (isDebug)
        {
            Debug.Log($"http url:{url}\ndata:{json}");
        }

        // The whole JSON is encrypted as a single RSA block.
        return Convert.ToBase64String(RSAEncrypt(Encoding.Default.GetBytes(json), key));
    }

    private static byte[] RSAEncrypt(byte[] data, string publicKey)
    {
        using RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider();

        rsaProvider.FromXmlString(publicKey);

        // false selects PKCS#1 v1.5 padding, which allows at most the key length in bytes minus 11
        // bytes of data; longer input makes Encrypt throw.
        return rsaProvider.Encrypt(data,false);
    }
}
