/*
 * Dresses a bone-animated character from the choices stored on GameManager. Start caches the
 * Armature, fills the lip color table once and calls MakeUp, which applies eyelash, eyeline,
 * blusher, lips, dress, eye shadow and hair in turn. Most setters treat an index of 0 as keeping
 * the default. Otherwise they hide the mesh part and load replacement sprites from streaming
 * assets by path, assigning them in the load callbacks. isLevel6 picks between two hair setups and
 * skips the dress swap and eye shadow placement of the other layout.
 */
using UnityEngine;
using Bones2D;
using System.Collections.Generic;

public class GirlPhoneMakeUp : MonoBehaviour
{

    public SpriteMesh mouthUp;
    public SpriteMesh mouthDown;
    public MeshRenderer hairMesh;
    public MeshRenderer hairBackMesh;
    public MeshRenderer dressMesh;
    public MeshRenderer eyelashMesh;
    public MeshRenderer eyelashCloseMesh;
    public SpriteFrame eyeShadowRight;
    public SpriteFrame eyeShadowLeft;

    public SpriteRenderer eyelash;
    public SpriteRenderer eyelashClose;
    public SpriteRenderer eyeline;
    public SpriteRenderer eyelineRight;
    public SpriteRenderer blusher;
    public SpriteRenderer dressSp;
    public SpriteRenderer hairColor;
    public SpriteRenderer haircurly;
    public SpriteRenderer hairBack;

    public Texture up;
    public Texture down;
    public Material hsv;
    public Material spriteDefault;

    public bool isLevel6;

    /// <summary>
    /// Set in Start; SetMouth and SetEyeShadow use it, so they need Start to have run.
    /// </summary>
    private Armature girl;

    /// <summary>
    /// One hue, saturation and value triple per lip color index, read by SetMouthColor and filled
    /// by InitMouthColor.
    /// </summary>
    private List<Vector3> MouthColor = new List<Vector3>();

    private void Start()
    {
        girl = GetComponent<Armature>();
        // Must come before MakeUp, because SetMouth indexes MouthColor.
        InitMouthColor();
        MakeUp();

    }

    public void MakeUp()
    {
        SetEyelash(Singleton<GameManager>.Instance.eyeLashIndex);
        SetEyeLine(Singleton<GameManager>.Instance.eyeLineIndex);
        SetBlusher(Singleton<GameManager>.Instance.blusherIndex);
        SetMouth(Singleton<GameManager>.Instance.lipColorIndex);
        SetDress(); 
        SetEyeShadow(Singleton<GameManager>.Instance.eyeshadowTexture);
        if (isLevel6)
        {
            SetLevel6HairColor(Singleton<GameManager>.Instance.hairColorIndex);
        }
        else
        {
            SetLevel7HairColor(Singleton<GameManager>.Instance.hairColorIndex);
        }        
    }

    public void SetDress()
    {
        // Only acts when CanDress is true and the layout is not level 6. Then the mesh dress is
        // hidden and the sprite dress shown; otherwise nothing changes.
        if (Singleton<GameManager>.Instance.CanDress)
        {
            if (!isLevel6)
            {
                dressMesh.enabled = false;
                dressSp.gameObject.SetActive(true);
            }
        }
    }

    public void SetBlusher(int index)
    {
        // An index of 0 or below leaves the current blusher sprite.
        if (index > 0)
        {
            // The sprite is assigned only inside the load callback.
            string path = GameConfigs.GetStreamPath("BHUG4008/Level4/blusher/smallblusher_", index);
            ResManager.Instance.LoadSpriteFromStreamingAsset(path, (Sprite obj) =>
            {
                blusher.sprite = obj;
            });
        }
    }

    public void SetLevel7HairColor(int index)
    {
        if (index > 0)
        {
            hairMesh.enabled = false;
            // The path is built inline; index 2 gives haircolor_2.png. The curly and back hair use
            // fixed files whatever the index.
            string path = "BHUG4008/Level4/haircolor/haircolor_" + index + ".png";
            ResManager.Instance.LoadSpriteFromStreamingAsset(path, (Sprite obj) =>
            {
                hairColor.sprite = obj;
            });
            path = "BHUG4008/Level4/haircurly/haircurly_3.png";
            ResManager.Instance.LoadSpriteFromStreamingAsset(path, (Sprite obj) =>
            {
                haircurly.sprite = obj;
            });
            hairBackMesh.enabled = false;
            path = "BHUG4008/Level7/hair/hairback.png";
            ResManager.Instance.LoadSpriteFromStreamingAsset(path, (Sprite obj) =>
            {
                hairBack.sprite = obj;
            });
        }
    }

    public void SetLevel6HairColor(int index)
    {
        if (index > 0)
        {
            // Level 6 swaps only the hair color sprite and leaves the back hair mesh and the curls
            // untouched.
            hairMesh.enabled = false;
            string path = "BHUG4008/Level4/haircolor/haircolor_" + index + ".png";
            ResManager.Instance.LoadSpriteFromStreamingAsset(path, (Sprite obj) =>
            {
                hairColor.sprite = obj;
            });
        }
    }

    public void SetEyelash(int index)
    {
        if (index > 0)
        {
            // Both the open and closed eyelash meshes are hidden so the loaded sprites replace
            // them for each eye state.
            eyelashMesh.enabled = false;
            eyelashCloseMesh.enabled = false;
            string path = GameConfigs.GetStreamPath("BHUG4008/Level4/eyelash/smalleyelashopen_", index);
            ResManager.Instance.LoadSpriteFromStreamingAsset(path, (Sprite obj) =>
            {
                eyelash.sprite = obj;
            });

            path = GameConfigs.GetStreamPath("BHUG4008/Level4/eyelash/smalleyelashclose_", index);
            ResManager.Instance.LoadSpriteFromStreamingAsset(path, (Sprite obj) =>
            {
                eyelashClose.sprite = obj;
            });
        }      
    }

    public void SetEyeLine(int index)
    {
        if (index > 0)
        {
            string path = GameConfigs.GetStreamPath("BHUG4008/Level4/eyeline/smalleyeline_", index);
            ResManager.Instance.LoadSpriteFromStreamingAsset(path, (Sprite obj) =>
            {
                // One loaded sprite serves both eyes.
                eyeline.sprite = obj;
                eyelineRight.sprite = obj;
            });
        }        
    }

    /// <summary>
    /// set the color of the lips
    /// </summary>
    /// <param name="index"></param>
    public void SetMouth(int index)
    {
        // Sets the shared hsv material's values first, then binds that material to both lip meshes
        // with the up and down textures.
        SetMouthColor(index);
        girl.ChangeSpriteMesh(mouthUp, up, hsv);
        girl.ChangeSpriteMesh(mouthDown, down, hsv);
    }

    private void SetMouthColor(int index)
    {
        // The index must lie in 0 to 16, the 17 entries of MouthColor, or the list indexer throws.
        // Component x goes to _Hue, y to _Saturation and z to _Value.
        hsv.SetFloat("_Hue", MouthColor[index].x);
        hsv.SetFloat("_Saturation", MouthColor[index].y);
        hsv.SetFloat("_Value", MouthColor[index].z);
    }

    public void SetEyeShadow(Texture tex)
    {
        // A null texture keeps the existing eye shadow.
        if (tex != null)
        {
            girl.ChangeSpriteFrame(eyeShadowLeft, tex, spriteDefault);
            girl.ChangeSpriteFrame(eyeShadowRight, tex, spriteDefault);
            if (!isLevel6)
            {
                eyeShadowLeft.transform.localEulerAngles = new Vector3(0, 0, -74.82f);
                eyeShadowLeft.transform.localPosition = new Vector3(-0.057f, -0.666f, 0f);
                eyeShadowRight.transform.localPosition = new Vector3(-0.118f, 0.415f, 0f);
                eyeShadowLeft.transform.localScale = new Vector3(0.2f, 0.18f, 1f);
                eyeShadowRight.transform.localScale = new Vector3(-0.2f, 0.18f, 1f);
            }
            
        }
    }

    private void InitMouthColor()
    {
        // Stops repeated calls from appending a second copy of the table.
        if (MouthColor.Count > 0)
        {
            return;
        }

        // The entry at position i is applied when lipColorIndex is i.
        MouthColor.Add(new Vector3(0f, 1f, 1f));
        MouthColor.Add(new Vector3(359f, 1f, 1.4f));
        MouthColor.Add(new Vector3(346f, 1f, 1.4f));
        MouthColor.Add(new Vector3(324f, 1f, 1.24f));
        MouthColor.Add(new Vector3(305f, 1f, 1.24f));
        MouthColor.Add(new Vector3(255f, 1f, 1.3f));
        MouthColor.Add(new Vector3(233f, 1f, 1.27f));
        MouthColor.Add(new Vector3(186f, 1.56f, 1f));
        MouthColor.Add(new Vector3(104f, 1.72f, 0.98f));
        MouthColor.Add(new Vector3(82f, 1.24f, 1.1f));
        MouthColor.Add(new Vector3(63f, 0.9f, 1.2f));
        MouthColor.Add(new Vector3(48f, 0.9f, 1.21f));
        MouthColor.Add(new Vector3(12f, 1.27f, 0.95f));
        MouthColor.Add(new Vector3(312f, 0.8f, 0.95f));
        MouthColor.Add(new Vector3(80f, 3f, 0.6f));
        MouthColor.Add(new Vector3(172f, 3f, 0.8f));
        MouthColor.Add(new Vector3(222f, 3f, 0.8f));
    }
}
