/*
 * Helpers for signing requests: a query-string builder, an MD5 hash of password plus login time,
 * and the current Unix time in seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

public class NetUtil
{
    /// <summary>
    /// 把数组所有元素，按照“参数=参数值”的模式用“&”字符进行拼接
    /// </summary>
    public static string CreateLinkString(Dictionary<string, string> dicArray)
    {
        StringBuilder prestr = new StringBuilder();
        foreach (KeyValuePair<string, string> item in dicArray)
        {
            // Values are percent-escaped but keys are not, and every pair, including the last,
            // ends with &, so {a:1, b:2} yields a=1&b=2&.
            prestr.Append(item.Key + "=" + Uri.EscapeDataString(item.Value) + "&");
        }

        return prestr.ToString();
    }

    static string MD5(string str)
    {

        byte[] bytes = Encoding.Default.GetBytes(str);

        MD5 md5 = new MD5CryptoServiceProvider();

        byte[] output = md5.ComputeHash(bytes);

        string md5str = "";
        for (int i = 0; i < output.Length; i++)
        {
            // Each byte becomes two lowercase hex digits, giving a 32-character digest.
            md5str = md5str + output[i].ToString("x").PadLeft(2,'0');
        }

        return md5str;
    }


    public static string CreatPasswordWithLoginTime(string password, string loginTime)
    {
        return MD5(password + loginTime);
    }

    //获取时间戳
    public static int GetTimeStamp()
    {
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        // Seconds since 1970 UTC, truncated to int.
        return (int)Convert.ToInt64(ts.TotalSeconds);
    }
}
