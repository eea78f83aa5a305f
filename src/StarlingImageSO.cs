/*
 * Asset pairing a sprite with the local offset its renderer gets.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu()]
public class StarlingImageSO : ScriptableObject {
    public Sprite sprite;
    public Vector2 pos;
}
