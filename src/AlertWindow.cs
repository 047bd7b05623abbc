/*
 * A popup that shows a message in msgText and closes itself once WindowDuration seconds have
 * passed, 1.2 by default.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertWindow : PopWindow
{
    public Text msgText;
    private float m_ExistTime;
    [System.NonSerialized]
    public float WindowDuration = 1.2f;

    public override void Start()
    {
        base.Start();
    }
        
    public void SetText(string msg)
    {
        msgText.text = msg;
    }

    private void Update()
    {
        m_ExistTime += Time.deltaTime;
        if (m_ExistTime >= WindowDuration)
        {
            Close();
        }
    }
}
