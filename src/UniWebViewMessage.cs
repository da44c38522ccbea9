using System;
using System.Collections.Generic;
using UnityEngine;

public struct UniWebViewMessage
{
    public string rawMessage { get; private set; }

    public string scheme { get; private set; }

    public string path { get; private set; }

    public Dictionary<string, string> args { get; private set; }

    public UniWebViewMessage(string rawMessage)
    {
        this.rawMessage = rawMessage;
        string[] array = rawMessage.Split(new string[]
        {
            "://"
        }, StringSplitOptions.None);
        // Without "://", scheme, path and args stay null and only an error is logged.
        if (array.Length >= 2)
        {
            this.scheme = array[0];
            string text = string.Empty;
            for (int i = 1; i < array.Length; i++)
            {
                text += (i > 1 ? "://" : string.Empty) + array[i];
            }
            string[] array2 = text.Split(new char[]
            {
                '?'
            });
            this.path = array2[0];
            this.args = new Dictionary<string, string>();
            if (array2.Length > 1)
            {
                string[] array3 = array2[1].Split(new char[]
                {
                    '&'
                });
                foreach (string text2 in array3)
                {
                    string[] array5 = text2.Split(new char[]
                    {
                        '='
                    });
                    // Pairs lacking "=" are dropped. For "a=b=c" the value is "b", and a repeated
                    // key keeps its last value.
                    if (array5.Length > 1)
                    {
                        this.args[array5[0]] = WWW.UnEscapeURL(array5[1]);
                    }
                }
            }
        }
        else
        {
            Debug.LogError("Bad url scheme. Can not be parsed to UniWebViewMessage: " + rawMessage);
        }
    }
}
