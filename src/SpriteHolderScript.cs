/*
 * Linear search over the inspector-assigned Sprites for the first non-null entry whose name
 * matches exactly; returns null if none does.
 */
using UnityEngine;

public class SpriteHolderScript : MonoBehaviour
{
    public Sprite[] Sprites;

    public Sprite GetSprite(string spriteName)
    {
        for (int i = 0; i < Sprites.Length; i++)
        {
            Sprite sprite = Sprites[i];

            if (sprite == null)
            {
                continue;
            }

            if (sprite.name == spriteName)
            {
                return sprite;
            }
        }

        return null;
    }
}
