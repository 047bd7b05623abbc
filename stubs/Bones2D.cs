// Stand-in for the Bones2D armature runtime (namespace Bones2D): nothing is built or drawn; the armature
// and its parts keep what the game gives them. AnimEvent itself is the game's file, src/Bones2D/AnimEvent.cs.
using UnityEngine;

namespace Bones2D
{
    public class Armature : MonoBehaviour
    {
        public void ChangeSpriteMesh(SpriteMesh spriteMesh, Texture texture, Material material, bool flag = false)
        {
            spriteMesh.texture = texture;
            spriteMesh.material = material;
        }

        public void ChangeSpriteFrame(SpriteFrame spriteFrame, Texture texture, Material material, bool flag = false)
        {
            spriteFrame.texture = texture;
            spriteFrame.material = material;
        }
    }

    public class Slot : MonoBehaviour
    {
        public int displayIndex;
    }

    public class SpriteFrame : MonoBehaviour
    {
        public Texture texture;
        public Material material;
    }

    public class SpriteMesh : MonoBehaviour
    {
        public Texture texture;
        public Material material;
    }
}
