/*
 * Base UI for a level. On Start it plays background music, loads the background sprite, and wires
 * the back and store buttons to pop-up windows. When a tools plate is set, it also collects the
 * plate's BaseTool children. Subclasses change behaviour through the virtual hooks. Progress flows
 * through onToolDone, which counts each tool name once and starts the end sequence when the count
 * reaches m_toolsTotalCount. replay clears that progress.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.Events;

public class UIController:MonoBehaviour{
    public AudioClip bgMusic;
    public SpriteRenderer bg;
    public string path;
    public Transform UIEffect;
    public ToolsPlate toolsPlate;
    public SecondTools secondTool;
    /// <summary>
    /// Number of distinct tool names onToolDone must see before EndEvent starts. It is set on the
    /// component, not counted from toolsList.
    /// </summary>
    public int m_toolsTotalCount;
    /// <summary>
    /// Each entry is one array added by AddTools. getTool and ToolsOnLevelDone walk all arrays in
    /// order.
    /// </summary>
    private List<BaseTool[]> m_toolsList=new List<BaseTool[]>();
    /// <summary>
    /// A name counts toward m_toolsFinishedCount only the first time it is marked true here.
    /// </summary>
    private Dictionary<string, bool> m_toolsFinishedDic=new Dictionary<string, bool>();
    private int m_toolsFinishedCount;
    public Button backMap;
    public  Button store;
    public GameObject moreGame;
    public  Text text;
    public Transform dialogBg;
    protected float delay_time;
    protected string soundPath;
    protected string levelname;
    protected Canvas canvas;
    protected List<string> toolNames = new List<string>();
    protected List<bool> done = new List<bool>();
    private bool m_isLevelDone = false;
    public int GetFinishTooCount {
        get {
            return m_toolsFinishedCount;
        }
    }
    public string GetLevelName {
        get {
            return levelname;
        }
    }
    public int toolsTotalCount {
        get {
            return m_toolsTotalCount;
        }
    }
    public bool isLevelDone {
        get {
            return m_isLevelDone;
        }
    }
    public List<BaseTool[]> toolsList {
        get {
            return m_toolsList;
        }
    }
    protected virtual void Start() {
        AudioManager.Instance.PlayBgMusic(bgMusic, true);
        if(bg!=null)
            ResManager.Instance.LoadSpriteFromStreamingAsset(path, (obj) => {
            bg.sprite = obj;
        }, new Vector2(0.5f, 0.5f), false, null, true);
        // Clearing first means InitToolName always fills empty lists, even if Start runs on a
        // reused component.
        toolNames.Clear();
        done.Clear();
        InitToolName();
        canvas=GetComponent<Canvas>();
        // Without a tools plate no tools are collected, so getTool returns null for every name and
        // ToolsOnLevelDone does nothing.
        if(toolsPlate!=null)
        {
            toolsPlate.OnPopTools+=OnShowTools;
            initTools();
        }
        backMap.onClick.AddListener(()=>{
        	BackWindow BackWin=Singleton<PopWindowMgr>.Instance.Open<BackWindow>("BackWindow",WindowAnimationType.ScaleFromCenter, null, null, null, false);
        	BackWin.SetBgAndClick(BackType.Map, levelname);
        });
        store.onClick.AddListener(()=>{
        	Singleton<PopWindowMgr>.Instance.Open<StoreManager>("Store",WindowAnimationType.ScaleFromCenter,null,null,null,false);
        });

    }
    protected void SetDialogState(bool state) {
        dialogBg.gameObject.SetActive(state);
        text.gameObject.SetActive(state);
    }
    public void SetButtonState(bool state) {
        backMap.gameObject.SetActive(state);
        store.gameObject.SetActive(state);
        moreGame.gameObject.SetActive(state);
    }
    public virtual void StartAnim() {
    }
    protected virtual void InitToolName()
    {
        // The base version adds five false flags to done and leaves toolNames empty.
        done.Add(false);
        done.Add(false);
        done.Add(false);
        done.Add(false);
        done.Add(false);
    }
    private void initTools()
    {
        BaseTool[] baseTools=toolsPlate.GetComponentsInChildren<BaseTool>();
        AddTools(baseTools);
    }
    private void AddTools(BaseTool[] tools)
    {
        
        foreach(BaseTool tool in tools)
        {
            
            // Each tool consults checkToolsEnable through this handler. The base version returns
            // true for any tool, so overriding it is how a level gates tools.
            tool.toolEnableCheckHandler+=checkToolsEnable;
            
        }
        m_toolsList.Add(tools);
    }
    public virtual bool checkToolsEnable(BaseTool tool)
    {
        return true;
    }
    public BaseTool getTool(string name)
    {
        foreach(var arraytools in m_toolsList)
        {
            foreach(var tool in arraytools)
            {
                // The first match across all arrays wins, so a duplicate name later in the list is
                // never returned.
                if(tool.toolName.Equals(name))
                {
                    return tool;
                }
            }
        }
        return null;
    }
    protected virtual void OnShowTools() {
    }
    protected void showToolParticles(Vector3 pos) {
        AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/UI/shiny", 1.0f, 0f, true);
        GameObject obj=GameObject.Instantiate(Resources.Load<GameObject>("BHUG4008/Particle/1toolstar"));
        // The effect is attached to the root object named Canvas without keeping its world
        // position, then moved to pos in world space.
        obj.transform.SetParent(GameObject.Find("/Canvas").transform,false);
        obj.transform.position=pos;
    }
    protected void ShowTaskBoardParticle(Vector3 pos)
    {
        GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("BHUG4008/Particle/particles_taskboard"));
        obj.transform.SetParent(GameObject.Find("/Canvas").transform, false);
        obj.transform.position = pos;
    }
    protected void ShowLittleToolParticle(Vector3 pos) {
        AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/UI/shiny", 1.0f, 0f, true);
        GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("BHUG4008/Particle/toolshine"));
        obj.transform.SetParent(GameObject.Find("/Canvas").transform, false);
        obj.transform.position = pos;
    }
    public virtual void levelDone() {
        // The first call plays the finish effects; replay lets them play again.
        if (!m_isLevelDone)
        {
            m_isLevelDone = true;
            AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/UI/magicfinish", 1.0f, 0.5f, true);
            AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/UI/heart", 1.0f, 0.5f, true);

            GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("BHUG4008/Particle/particles_finishlevel"));
            obj.transform.SetParent(GameObject.Find("/Canvas").transform, false);
            obj.name = "particles_finishlevel";
        }
    }
    public void ToolsOnLevelDone()
    {
        foreach(var arraytools in m_toolsList)
        {
            foreach(var tool in arraytools)
            {
                tool.OnLevelDone();
            }
        }
    }
    protected virtual void onToolDone(string toolName) {
        // With m_toolsTotalCount 3, the first two distinct names call ToolFinishEvent. The third
        // starts EndEvent instead. A name already finished returns here and changes nothing.
        if (isToolFinished(toolName))
            return;
        Debug.Log("toolDone-------------------->"+toolName);
        m_toolsFinishedDic[toolName] = true;
        m_toolsFinishedCount++;
        // Equality is used, so the end sequence starts once, on the exact name that reaches the
        // total.
        if (m_toolsFinishedCount == m_toolsTotalCount)
        {
            Debug.Log("Finish");
            StartCoroutine(EndEvent(toolName));
        }
        else
        ToolFinishEvent(toolName);
    }
    protected virtual void LevelFinish()
    {

    }
    protected virtual void EndParticle(string name) {
        
    }
    IEnumerator EndEvent(string name) {
        
        // EndParticle runs after 1.5 seconds and LevelFinish after one more second, about 2.5
        // seconds after the last tool.
        yield return new WaitForSeconds(1.5f);
        EndParticle(name);
        yield return new WaitForSeconds(1.0f);
        LevelFinish();
    }
    protected virtual void ToolFinishEvent(string name)
    {
        
    }
    public bool isToolFinished(string toolName) {
        // A name missing from the dictionary counts as not finished.
        if (m_toolsFinishedDic.ContainsKey(toolName)&& m_toolsFinishedDic[toolName])
            return true;
        else
            return false;
    }
    public virtual void replay() {
        // Only progress is reset. Tools stay in toolsList with their handlers attached, and an
        // EndEvent already running keeps going.
        m_isLevelDone = false;
        m_toolsFinishedDic.Clear();
        m_toolsFinishedCount = 0;
    }
}
