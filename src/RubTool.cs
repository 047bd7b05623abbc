using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tool rubbed over its colliders: every drag step over one of cols counts one rub for that
/// collider, up to rubCount, and calls OnRub.
/// </summary>
public class RubTool : CollisionTriggerTool
{
    public int rubCount;

    private Dictionary<string, int> m_rubCounts = new Dictionary<string, int>();

    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        base.OnToolHover(hoverObjs);
        foreach (Collider2D col in hoverObjs)
        {
            int count = getCount(col.name);
            if (count < rubCount && Array.IndexOf(cols, col) >= 0)
            {
                m_rubCounts[col.name] = count + 1;
                OnRub(col);
            }
        }
    }

    /// <summary>
    /// Rubs counted so far on the collider of that name.
    /// </summary>
    protected int getCount(string colliderName)
    {
        int count;
        m_rubCounts.TryGetValue(colliderName, out count);
        return count;
    }

    /// <summary>
    /// Drops a collider from cols, so later drags neither turn it on nor point at it.
    /// </summary>
    protected void removeCollider(Collider2D col)
    {
        cols = Array.FindAll(cols, c => c != col);
    }

    protected virtual void OnRub(Collider2D col)
    {
    }
}
