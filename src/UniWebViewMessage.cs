/*
 * Parses a scheme-style URL string into a scheme, a path and query arguments. The constructor
 * splits on "://", rejoins any later pieces as the path plus query, splits the query on '&' and
 * '=', and URL-unescapes the values. Input without "://" is logged, and scheme, path and args stay
 * unset.
 */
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
        string[] parts = rawMessage.Split(new string[]
        {
            "://"
        }, StringSplitOptions.None);
        if (parts.Length >= 2)
        {
            this.scheme = parts[0];
            string pathAndArgs = string.Empty;
            for (int i = 1; i < parts.Length; i++)
            {
                pathAndArgs += (i > 1 ? "://" : string.Empty) + parts[i];
            }
            string[] pathSplit = pathAndArgs.Split(new char[]
            {
                '?'
            });
            // Only the text between the first and second '?' is read as the query.
            this.path = pathSplit[0];
            this.args = new Dictionary<string, string>();
            if (pathSplit.Length > 1)
            {
                string[] pairs = pathSplit[1].Split(new char[]
                {
                    '&'
                });
                foreach (string pair in pairs)
                {
                    string[] keyValue = pair.Split(new char[]
                    {
                        '='
                    });
                    // Pairs without '=' are dropped, a value keeps only the text up to its next
                    // '=', and a repeated key keeps its last value.
                    if (keyValue.Length > 1)
                    {
                        this.args[keyValue[0]] = WWW.UnEscapeURL(keyValue[1]);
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
