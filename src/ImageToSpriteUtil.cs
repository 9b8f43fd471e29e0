/*
 * Holds an inspector-set sorting layer name and order, with no behaviour of its own.
 */
using QuabeNex.Variable;
using TaldaRix;
using UnityEngine;
using System.Security.Cryptography;

public class ImageToSpriteUtil : MonoBehaviour {
    public string sortingLayerName = "Game";
    public int sortingOrder = 1000;
}
