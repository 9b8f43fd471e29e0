/*
 * Serializable shapes holding a media id and size, and a status id.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class TwitterMediaResult
{
    public string media_id_string;
    public int size;
}

[Serializable]
public class TwitterUpdateResult
{
    public string id_str;
}
