/*
 * Loads the holder prefab from Resources on first use, caches it and its SpriteHolderScript in
 * statics, then forwards name lookups to that holder.
 */
using UnityEngine;

public class SpriteManager
{

    static GameObject spriteGameObject;
    static SpriteHolderScript spriteHolder;


    public static Sprite GetSprite(string spriteName)
    {
        if (spriteGameObject == null)
        {
            spriteGameObject = Resources.Load<GameObject>("BHUG4008/Prefab/SpriteMananger");
        }

        if (spriteHolder == null)
        {
            spriteHolder = spriteGameObject.GetComponent<SpriteHolderScript>();
        }

        return spriteHolder.GetSprite(spriteName);
    }

}
