using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A tool that spreads foam over a zone as it is dragged. The zone is cut into grid points;
/// subclasses put a foam (a copy of foamPrefab under foamAddContainer) on the points near the
/// tool and keep it in foamsDictionary, which foam cleaning tools empty again.
/// </summary>
public abstract class FoamToolNoHand : BaseTool
{
    [Serializable]
    public class CheckData
    {
        /// <summary>
        /// The foam zone in foamAddContainer's local space.
        /// </summary>
        public Rect zone;
        /// <summary>
        /// Distance between grid points, in pixels of 100 to a local unit.
        /// </summary>
        public Vector2 gridSize;
    }

    /// <summary>
    /// Loops while the tool is dragged.
    /// </summary>
    public string addFoamSoundPath;
    public Transform foamAddContainer;
    public Transform foamPrefab;
    /// <summary>
    /// Largest random shift of a foam from its grid point, in local units.
    /// </summary>
    public float randomOffset;
    public CheckData checkData = new CheckData();
    /// <summary>
    /// Foams by grid point key.
    /// </summary>
    public Dictionary<string, Transform> foamsDictionary = new Dictionary<string, Transform>();

    /// <summary>
    /// Centres of the grid cells over the zone, in foamAddContainer's local space.
    /// </summary>
    protected List<Vector2> foamZonePoints = new List<Vector2>();

    protected override void Start()
    {
        base.Start();
        Rect zone = checkData.zone;
        Vector2 step = checkData.gridSize * 0.01f;
        int columns = (int)(zone.width / step.x);
        int rows = (int)(zone.height / step.y);
        for (int i = 0; i < columns; i++)
        {
            for (int j = 0; j < rows; j++)
            {
                foamZonePoints.Add(new Vector2(zone.x + (i + 0.5f) * step.x, zone.y + (j + 0.5f) * step.y));
            }
        }
    }

    protected override void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolBegin(drag, eventData);
        if (!String.IsNullOrEmpty(addFoamSoundPath))
        {
            AudioManager.Instance.PlayMusic(addFoamSoundPath, 1f, true, false, true);
        }
    }

    protected override void OnDragTool(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragTool(drag, eventData);
        AddFoam(m_drag.triggerPos.position);
    }

    protected override void OnDragToolEnd(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolEnd(drag, eventData);
        OnEndDrag(eventData);
    }

    /// <summary>
    /// Puts foam on the zone points near worldPos; called on every drag step.
    /// </summary>
    public abstract void AddFoam(Vector3 worldPos);

    /// <summary>
    /// Called when a drag of the tool ends.
    /// </summary>
    public virtual void OnEndDrag(PointerEventData eventData)
    {
    }

    /// <summary>
    /// Destroys every foam within radius of the world point pos.
    /// </summary>
    public void RemoveFoam(Vector3 pos, float radius)
    {
        foreach (string key in new List<string>(foamsDictionary.Keys))
        {
            Transform foam = foamsDictionary[key];
            if (Vector2.Distance(foam.position, pos) < radius)
            {
                Destroy(foam.gameObject);
                foamsDictionary.Remove(key);
            }
        }
    }

    public bool isCleared()
    {
        return foamsDictionary.Count == 0;
    }
}
