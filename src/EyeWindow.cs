/*
 * Runs the eye makeup popup: the current tool type decides what a picked item index does. Eyelash,
 * eyeline and blusher picks load sprites into fixed renderers and store the index in GameManager.
 * An eyeshadow pick loads a texture that the player brushes on with the mouse. Each Select method
 * sets the type, and SetType then shows that tool's item list, swaps the open or closed eye, and
 * turns drawing on only for eyeshadow. Strokes go onto a temporary canvas while the button is
 * held; on release they are stamped onto the main canvas and the temporary canvas is cleared.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EyeWindow : PopWindow
{
    enum EyeToolType
    {
        Eyeshadow,
        Eyeline,
        Eyelash,
        Blusher,
    }
    /// <summary>
    /// Current tool. Paint and SetType both branch on it, and Start sets it to Eyeshadow.
    /// </summary>
    private EyeToolType type;
    public Transform content;
    public GameObject openEye;
    public GameObject closeEye;
    public Button delete;
    public SpriteRenderer eyeShadow;
    public SpriteRenderer eyeline;
    public SpriteRenderer eyelashOpen;
    public SpriteRenderer eyelashClose;
    public SpriteRenderer blusher;
    public Sprite eyelashOpenSp;
    public Sprite eyelashCloseSp;
    /// <summary>
    /// Assigned in Start; EyeItem reaches the open window through it.
    /// </summary>
    public static EyeWindow Instance;
    public GameObject scrollView;
    public RenderTexturePainter paintCanvas;
    public RenderTexturePainter tempPaintCanvas;
    /// <summary>
    /// Set when an eyeshadow texture is loaded; ClickCloseEvent saves the canvas texture only when
    /// this is true.
    /// </summary>
    private bool ChangePaintTex;
    /// <summary>
    /// Gates mouse drawing in Update; SetType leaves it true only for eyeshadow.
    /// </summary>
    private bool isCanDraw;
    public override void Start()
    {
        base.Start();
        Instance = this;
        isCanDraw = true;
        ChangePaintTex = false;
        type = EyeToolType.Eyeshadow;
        paintCanvas.canvasAlpha = 0.8f;
        tempPaintCanvas.canvasAlpha = 0.8f;
        // The delete button opens a BackWindow of type ClearEye and hands it a reference to this
        // window.
        delete.onClick.AddListener(() => 
        {
            BackWindow window = Singleton<PopWindowMgr>.Instance.Open<BackWindow>("BackWindow", WindowAnimationType.ScaleFromCenter);
            window.SetBgAndClick(BackType.ClearEye, string.Empty);
            window.SetEyeWindow(this);
        });
        // The type was just set to Eyeshadow, so this loads eyeshadow texture 1 into both canvases
        // and sets ChangePaintTex; closing without picking still saves that texture.
        Paint(1);
        // The item scroll view is shown one second after the window starts.
        StartCoroutine(Back());
    }

    private void Enable()
    {
        ChangePaintTex = false;
    }

    protected override void ClickCloseEvent()
    {
        base.ClickCloseEvent();
        if (ChangePaintTex)
        {
            // Keeps the painted canvas material's main texture in GameManager for later use.
            Singleton<GameManager>.Instance.eyeshadowTexture = paintCanvas.canvasMat.mainTexture;
        }
        showToolParticles();
        MakeUpUI.Instance.FinishTool3();
    }

    IEnumerator Back()
    {
        yield return new WaitForSeconds(1f);
        scrollView.SetActive(true);
    }

    /// <summary>
    /// Builds a streaming-asset path from the type's prefix and index. The loads are asynchronous,
    /// so renderers change only when their callbacks run. Eyelash loads matching open and closed
    /// sprites with the same index. Eyeshadow records no index; it feeds both canvases instead.
    /// </summary>
    public void Paint(int index)
    {
        string url = string.Empty;
        switch (type)
        {
            case EyeToolType.Eyelash:
                Singleton<GameManager>.Instance.eyeLashIndex = index;
                url = GameConfigs.GetStreamPath("BHUG4008/Level4/eyelash/bigeyelashopen_", index);
                LoadSprite(url, eyelashOpen);
                url = GameConfigs.GetStreamPath("BHUG4008/Level4/eyelash/bigeyelashclose_", index);
                LoadSprite(url, eyelashClose);
                break;
            case EyeToolType.Eyeline:
                Singleton<GameManager>.Instance.eyeLineIndex = index;
                url = GameConfigs.GetStreamPath("BHUG4008/Level4/eyeline/bigeyeline_", index);
                LoadSprite(url, eyeline);
                break;
            case EyeToolType.Eyeshadow:
                ChangePaintTex = true;
                url = GameConfigs.GetStreamPath("BHUG4008/Level4/eyeshadow/eyeshadow_", index);
                ResManager.Instance.LoadTexture2DFromStreamingAsset(url, obj => 
                {
                    paintCanvas.sourceTexture = obj;
                    tempPaintCanvas.sourceTexture = obj;
                });
                break;
            case EyeToolType.Blusher:
                Singleton<GameManager>.Instance.blusherIndex = index;
                url = GameConfigs.GetStreamPath("BHUG4008/Level4/blusher/bigblusher_", index);
                LoadSprite(url, blusher);
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// The sprite is assigned inside the load callback, so the renderer keeps its old sprite until
    /// loading finishes.
    /// </summary>
    void LoadSprite(string url,SpriteRenderer sp)
    {
        ResManager.Instance.LoadSpriteFromStreamingAsset(url, obj =>
        {
            sp.sprite = obj;
        });
    }

    /// <summary>
    /// Activates only the child at index and hides the rest; an index at or past childCount hides
    /// them all.
    /// </summary>
    void SetContent(int index)
    {
        for (int i = 0; i < content.childCount; i++)
        {
            if (i==index)
            {
                content.GetChild(i).gameObject.SetActive(true);
            }else
            {
                content.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Drawing is switched off first, so only the eyeshadow branch turns it back on. The content
    /// children map as Eyeshadow 0, Eyelash 1, Eyeline 2, Blusher 3. Blusher leaves the open and
    /// closed eye objects as they were.
    /// </summary>
    public void SetType()
    {
        isCanDraw = false;
        switch (type)
        {
            case EyeToolType.Eyelash:
                SetContent(1);
                closeEye.SetActive(false);
                openEye.SetActive(true);
                break;
            case EyeToolType.Eyeline:
                SetContent(2);
                closeEye.SetActive(false);
                openEye.SetActive(true);
                break;
            case EyeToolType.Eyeshadow:
                isCanDraw = true;
                SetContent(0);
                closeEye.SetActive(true);
                openEye.SetActive(false);
                break;
            case EyeToolType.Blusher:
                SetContent(3);
                break;
            default:
                break;
        }
    }
    
    private void Update()
    {
        if (isCanDraw)
        {
            // Input is read anywhere on screen while drawing is allowed.
            if (Input.GetMouseButtonDown(0))
            {
                //设置最暗擦除范围
                tempPaintCanvas.penMat.SetFloat("_Cutoff", .99f);
                //擦除叠加模式
                tempPaintCanvas.canvasMat.SetFloat("_BlendSrc", 5);
                tempPaintCanvas.canvasMat.SetFloat("_BlendDst", 10);
            }
            if (Input.GetMouseButton(0))
            {
                tempPaintCanvas.Drawing(Input.mousePosition, null, false);
            }
            if (Input.GetMouseButtonUp(0))
            {
                // Order matters here: strokes end, the temporary blend values are restored, and
                // the temporary canvas material is then passed as the brush to ClickDraw at the
                // temporary canvas's screen position. It is cleared only after being stamped onto
                // the main render texture.
                paintCanvas.EndDraw();
                tempPaintCanvas.EndDraw();
                //绘制结束后要立即恢复绘制模式
                tempPaintCanvas.canvasMat.SetFloat("_BlendSrc", 1);
                tempPaintCanvas.canvasMat.SetFloat("_BlendDst", 0);
                paintCanvas.isErase = false;
                paintCanvas.ClickDraw(Camera.main.WorldToScreenPoint(tempPaintCanvas.transform.position), Camera.main, paintCanvas.renderTexture, 1, tempPaintCanvas.canvasMat);
                tempPaintCanvas.ClearCanvas();
            }
        }
    }

    /// <summary>
    /// Gives both canvases the same source texture, the same thing the eyeshadow load callback
    /// does.
    /// </summary>
    public void SetTexture(Texture tex)
    {
        paintCanvas.sourceTexture = tex;
        tempPaintCanvas.sourceTexture = tex;
    }

    /// <summary>
    /// Clears both canvases, puts back the default eyelash sprites, empties eyeline and blusher,
    /// and zeroes every stored choice in GameManager.
    /// </summary>
    public void Reset()
    {
        paintCanvas.ClearCanvas();
        tempPaintCanvas.ClearCanvas();
        eyelashClose.sprite = eyelashCloseSp;
        eyelashOpen.sprite = eyelashOpenSp;
        eyeline.sprite = null;
        blusher.sprite = null;
        Singleton<GameManager>.Instance.blusherIndex = 0;
        Singleton<GameManager>.Instance.eyeLashIndex = 0;
        Singleton<GameManager>.Instance.eyeLineIndex = 0;
        Singleton<GameManager>.Instance.eyeshadowTexture = null;
    }

    /// <summary>
    /// Each selector sets the type before SetType. Paint reads that type, so the tool must be
    /// selected before an item is picked.
    /// </summary>
    public void SelectEyeShadow()
    {
        type = EyeToolType.Eyeshadow;
        SetType();
    }

    public void SelectEyeLine()
    {
        type = EyeToolType.Eyeline;
        SetType();
    }

    public void SelectEyeLash()
    {
        type = EyeToolType.Eyelash;
        SetType();
    }

    public void SelectBlusher()
    {
        type = EyeToolType.Blusher;
        SetType();
    }
}
