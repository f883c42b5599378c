using UnityEngine;
using UnityEngine.Serialization;

// ReSharper disable once CheckNamespace
namespace FENRIREX
{
    /// <summary>
    /// Serializable Class used to hold the Outline Data
    /// </summary>
    [System.Serializable]
    public class Outline
    {
        //The Effect's color
        public Color Color;

        //Effect's new color (Uses Color32)
        public Color32 ColorNew;

        //Effect's outline resolution
        [Range(1, 32)] public int Resolution;

        //Effect's outline thickness
        public float Thickness;

        //Effect's offset values
        public Vector3 Offset;
    }
}
