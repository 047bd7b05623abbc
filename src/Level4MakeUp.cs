/*
 * Applies the player's makeup, hair and dress choices to a rigged 2D character, reading most
 * choices as indexes from GameManager and putting them on slots, mesh renderers and overlay
 * sprites. Setters for eyelash, eyeline, blusher and hair color change nothing for an index of 0
 * or below. Otherwise they hide the original mesh and ask ResManager to load a sprite, which a
 * callback assigns to the overlay renderer. SetMakeUp and Level7MakeUp can run before Start, so
 * each fetches the Armature and fills the mouth color table itself. Level7Remover reverses what
 * the setters changed.
 */
using Bones2D;
using System.Collections.Generic;
using UnityEngine;

public class Level4MakeUp : MonoBehaviour
{

    public Slot tooth;
    public Slot hairSlot, hairColorSlot;
    public Slot dress;

    public SpriteMesh mouthUp, mouthDown;

    public MeshRenderer necklace, hairMesh, hairColorMesh, eyelashMesh, eyelashCloseMesh, topMesh;

    public SpriteFrame eyeShadowRight, eyeShadowLeft;

    public SpriteRenderer hair, hairColor, eyelash, eyelashClose, eyeline, eyelineRight, blusher, dressSp;

    public GameObject dirty;

    public Texture up, down;

    public Material hsv,spriteDefault;

    /// <summary>
    /// Armature used to swap the mouth meshes and eye shadow frames. It is null until Start or
    /// until the first makeup entry point fetches it.
    /// </summary>
    private Armature girl;

    /// <summary>
    /// One entry per lip color index. x, y and z are written to the _Hue, _Saturation and _Value
    /// properties of the hsv material. InitMouthColor fills it once.
    /// </summary>
    private List<Vector3> MouthColor = new List<Vector3>();

    // Start is called before the first frame update
    void Start()
    {
        girl = GetComponent<Armature>();
        InitMouthColor();
    }

  

    /// <summary>
    /// Runs the setters in a fixed order, with the dress last. Choices left at 0 keep the
    /// character's default look, except the lips: index 0 still applies table entry 0.
    /// </summary>
    public void SetMakeUp()
    {
        if (girl == null)
        {
            girl = GetComponent<Armature>();
        }
        InitMouthColor();
        SetEyelash(GameManager.Instance.eyeLashIndex);
        SetEyeLine(GameManager.Instance.eyeLineIndex);
        SetBlusher(GameManager.Instance.blusherIndex);
        SetMouth(GameManager.Instance.lipColorIndex);
        SetHairColor(GameManager.Instance.hairColorIndex);
        SetDress();
    }

    /// <summary>
    /// The same sequence as SetMakeUp, plus eye shadow. The dress is shown by swapping the top mesh
    /// for a dress sprite instead of changing the dress slot.
    /// </summary>
    public void Level7MakeUp()
    {
        if (girl == null)
        {
            girl = GetComponent<Armature>();
        }
        InitMouthColor();
        SetEyelash(GameManager.Instance.eyeLashIndex);
        SetEyeLine(GameManager.Instance.eyeLineIndex);
        SetBlusher(GameManager.Instance.blusherIndex);
        SetMouth(GameManager.Instance.lipColorIndex);      
        SetEyeShadow(GameManager.Instance.eyeshadowTexture);
        SetHairColor(GameManager.Instance.hairColorIndex);
        SetLevel7Dress();
    }

    public void SetLevel7Dress()
    {
        if (GameManager.Instance.CanDress)
        {
            topMesh.enabled = false;
            dressSp.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Turns the originals back on: original meshes are re-enabled and overlay objects hidden. The
    /// lips go back to table entry 0 (hue 0, saturation 1, value 1). The eye shadow objects are
    /// hidden only when an eye shadow texture was chosen.
    /// </summary>
    public void Level7Remover()
    {
        dirty.gameObject.SetActive(false);
        blusher.gameObject.SetActive(false);

        hairColorMesh.enabled = true;
        hairColor.gameObject.SetActive(false);

        eyelashMesh.enabled = true;
        eyelashCloseMesh.enabled = true;
        eyelash.gameObject.SetActive(false);
        eyelashClose.gameObject.SetActive(false);

        eyeline.gameObject.SetActive(false);
        eyelineRight.gameObject.SetActive(false);

        SetMouthColor(0);

        if (GameManager.Instance.eyeshadowTexture)
        {
            eyeShadowLeft.gameObject.SetActive(false);
            eyeShadowRight.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Switches the dress slot to display index 1 only while CanDress is set. Nothing here ever
    /// switches it back.
    /// </summary>
    public void SetDress()
    {
        if (GameManager.Instance.CanDress)
        {
            dress.displayIndex = 1;
        }
    }

    public void SetNecklace()
    {
        necklace.enabled = true;
        tooth.gameObject.SetActive(false);
    }

    /// <summary>
    /// The sprite arrives through the load callback, so the blusher keeps its previous sprite until
    /// that callback runs.
    /// </summary>
    public void SetBlusher(int index)
    {
        if (index > 0)
        {
            string path = GameConfigs.GetStreamPath(Constants.GAME_ID + "/Level4/blusher/smallblusher_", index);
            ResManager.Instance.LoadSpriteFromStreamingAsset(path, obj => {
                blusher.sprite = obj;
            }, new Vector2(0.5f, 0.5f));
        }
    }

    /// <summary>
    /// No index check here. The path is built by concatenation, so index 3 gives
    /// ".../Level7/hair/hair_3.png". The sparkle effect plays 2 units above the hair whether or not
    /// the load succeeds.
    /// </summary>
    public void SetHair(int index)
    {
        string path = Constants.GAME_ID + "/Level7/hair/hair_" + index+".png";
        ResManager.Instance.LoadSpriteFromStreamingAsset(path, obj => {
            hair.sprite = obj;
        }, new Vector2(0.5f, 0.5f));

        ShowLittleToolParticle(hair.transform.position + new Vector3(0, 2, 0));
    }

    public void SetHairCurly(int index)
    {
        // Indices 1 to 3 are curl sprites drawn over a hidden hair mesh, with the hair slot back on
        // its first look; index 4 switches the hair slot instead and hides the sprite. Any other
        // value changes nothing.
        if (index > 0 && index < 4)
        {
            hairMesh.enabled = false;
            hairSlot.displayIndex = 0;
            hair.enabled = true;
            string path = Constants.GAME_ID + "/Level4/haircurly/haircurly_" + index+ ".png";
            ResManager.Instance.LoadSpriteFromStreamingAsset(path, obj => {
                hair.sprite = obj;
            }, new Vector2(0.5f, 0.5f));

        }else if (index == 4)
        {
            hairSlot.displayIndex = 1;
            hair.enabled = false;
        }
    }

    /// <summary>
    /// Disabling the hair color mesh lets the loaded sprite show in its place. Level7Remover
    /// re-enables the mesh and hides the sprite object.
    /// </summary>
    public void SetHairColor(int index)
    {
        if (index > 0)
        {
            hairColorMesh.enabled = false;
            string path = Constants.GAME_ID + "/Level4/haircolor/haircolor_" + index + ".png";
            ResManager.Instance.LoadSpriteFromStreamingAsset(path, obj =>{
                hairColor.sprite = obj;
            }, new Vector2(0.5f, 0.5f));
        }
    }

    /// <summary>
    /// Both the open and the closed eyelash are replaced, so a blinking character keeps the chosen
    /// style. Two loads run, and each callback fills its own renderer.
    /// </summary>
    public void SetEyelash(int index)
    {
        if (index > 0)
        {
            eyelashMesh.enabled = false;
            eyelashCloseMesh.enabled = false;
            string path = GameConfigs.GetStreamPath(Constants.GAME_ID + "/Level4/eyelash/smalleyelashopen_", index);
            ResManager.Instance.LoadSpriteFromStreamingAsset(path, obj => {
                eyelash.sprite = obj;
            }, new Vector2(0.5f, 0.5f));

            path = GameConfigs.GetStreamPath(Constants.GAME_ID + "/Level4/eyelash/smalleyelashclose_", index);
            ResManager.Instance.LoadSpriteFromStreamingAsset(path, obj => {
                eyelashClose.sprite = obj;
            }, new Vector2(0.5f, 0.5f));
        }
    }

    public void SetEyeLine(int index)
    {
        if (index > 0)
        {
            string path = GameConfigs.GetStreamPath(Constants.GAME_ID + "/Level4/eyeline/smalleyeline_", index);
            // One loaded sprite is shared by both eyes.
            ResManager.Instance.LoadSpriteFromStreamingAsset(path, (Sprite obj) => {
                eyeline.sprite = obj;
                eyelineRight.sprite = obj;
            }, new Vector2(0.5f, 0.5f));
        }
    }

    /// <summary>
    /// The color is set first, then both mouth meshes are re-applied with the hsv material, so they
    /// draw with the new shader values.
    /// </summary>
    public void SetMouth(int index)
    {
        SetMouthColor(index);
        girl.ChangeSpriteMesh(mouthUp, up, hsv, true);
        girl.ChangeSpriteMesh(mouthDown, down, hsv, true);
    }

    /// <summary>
    /// Valid indexes are 0 to 16, one per table entry. Any other value makes the List indexer throw
    /// ArgumentOutOfRangeException. The table must already be filled. Example: index 2 sets hue
    /// 346, saturation 1 and value 1.4.
    /// </summary>
    private void SetMouthColor(int index)
    {
        hsv.SetFloat("_Hue", MouthColor[index].x);
        hsv.SetFloat("_Saturation", MouthColor[index].y);
        hsv.SetFloat("_Value", MouthColor[index].z);
    }

    /// <summary>
    /// A null texture changes nothing. The right frame's negative x scale mirrors it against the
    /// left one. Only the left frame gets a rotation.
    /// </summary>
    public void SetEyeShadow(Texture tex)
    {
        if (tex != null)
        {           
            girl.ChangeSpriteFrame(eyeShadowLeft, tex, spriteDefault, true);
            girl.ChangeSpriteFrame(eyeShadowRight, tex, spriteDefault, true);

            eyeShadowLeft.transform.localEulerAngles = new Vector3(0, 0, -74.82f);
            eyeShadowLeft.transform.localPosition = new Vector3(-0.078f, -0.670f);
            eyeShadowRight.transform.localPosition = new Vector3(-0.118f, 0.415f);
            eyeShadowLeft.transform.localScale = new Vector3(0.2f, 0.18f);
            eyeShadowRight.transform.localScale = new Vector3(-0.2f, 0.18f);
        }
    }    

    /// <summary>
    /// Like SetEyeShadow, but with a smaller scale, other positions and no rotation. MakeUpUI calls
    /// it on the standby character.
    /// </summary>
    public void SetStandByEyeShadow(Texture tex)
    {
        if (tex != null)
        {
            girl.ChangeSpriteFrame(eyeShadowLeft, tex, spriteDefault, true);
            girl.ChangeSpriteFrame(eyeShadowRight, tex, spriteDefault, true);
            eyeShadowLeft.transform.localScale = new Vector3(0.1f, 0.07f);
            eyeShadowRight.transform.localScale = new Vector3(-0.1f, 0.07f);
            eyeShadowLeft.transform.localPosition = new Vector3(-0.056f, -0.207f);
            eyeShadowRight.transform.localPosition = new Vector3(-0.084f, 0.211f);
        }
    }

    /// <summary>
    /// The same pattern as SetStandByEyeShadow, with slightly different positions.
    /// </summary>
    public void SetGirlHalfEyeShadow(Texture tex)
    {
        if (tex != null)
        {
            girl.ChangeSpriteFrame(eyeShadowLeft, tex, spriteDefault, true);
            girl.ChangeSpriteFrame(eyeShadowRight, tex, spriteDefault, true);
            eyeShadowLeft.transform.localScale = new Vector3(0.1f, 0.07f);
            eyeShadowRight.transform.localScale = new Vector3(-0.1f, 0.07f);
            eyeShadowLeft.transform.localPosition = new Vector3(-0.053f, -0.191f);
            eyeShadowRight.transform.localPosition = new Vector3(-0.080f, 0.191f);
        }
    }

    private void InitMouthColor()
    {
        // The early return keeps the table from being filled twice, since Start and both makeup
        // entry points call this.
        if (MouthColor.Count > 0)
        {
            return;
        }

        MouthColor.Add(new Vector3(0,1,1));
        MouthColor.Add(new Vector3(359, 1f, 1.4f));
        MouthColor.Add(new Vector3(346, 1f, 1.4f));
        MouthColor.Add(new Vector3(324, 1f, 1.24f));
        MouthColor.Add(new Vector3(305, 1f, 1.24f));
        MouthColor.Add(new Vector3(255, 1f, 1.3f));
        MouthColor.Add(new Vector3(233, 1f, 1.27f));
        MouthColor.Add(new Vector3(186, 1.56f, 1));
        MouthColor.Add(new Vector3(104, 1.72f, 0.98f));
        MouthColor.Add(new Vector3(82, 1.24f, 1.1f));
        MouthColor.Add(new Vector3(63, 0.9f, 1.2f));
        MouthColor.Add(new Vector3(48, 0.9f, 1.21f));
        MouthColor.Add(new Vector3(12, 1.27f, 0.95f));
        MouthColor.Add(new Vector3(312, 0.8f, 0.95f));
        MouthColor.Add(new Vector3(80, 3, 0.6f));
        MouthColor.Add(new Vector3(172, 3, 0.8f));
        MouthColor.Add(new Vector3(222, 3, 0.8f));
    }

    protected void ShowLittleToolParticle(Vector3 pos)
    {
        AudioManager.Instance.PlaySoundEffect(Constants.GAME_ID + "/Sound/UI/shiny");
        Transform uiParent = GameObject.Find("/Canvas").transform;
        GameObject uFx = Instantiate(Resources.Load<GameObject>(Constants.GAME_ID + "/Particle/toolshine"));
        // Parenting with worldPositionStays false keeps the prefab's local settings. The world
        // position is then set on the next line.
        uFx.transform.SetParent(uiParent, false);
        uFx.transform.position = pos;
    }

}
