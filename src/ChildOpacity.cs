using UnityEngine;
using System.Collections.Generic;

public class ChildOpacity : MonoBehaviour
{

    private List<SpriteRenderer> _childRenderers = new List<SpriteRenderer>();
    private float _opacity = 1;

    /// <summary>
    /// Only direct children with a SpriteRenderer are collected, once in Start; children added
    /// later are not faded.
    /// </summary>
    void Start()
    {
        foreach (Transform child in transform)
        {
            var renderer = child.GetComponent<SpriteRenderer>();
            if (renderer != null)
            {
                _childRenderers.Add(renderer);
            }
        }
        SetOpacity(_opacity);
    }

    /// <summary>
    /// Only alpha changes, so each child's tint is kept. Calls before Start update the stored value,
    /// which Start then applies to the children.
    /// </summary>
    public void SetOpacity(float newOpacity)
    {
        for (int i = 0; i < _childRenderers.Count; i++)
        {
            var renderer = _childRenderers [i];
            Color c = renderer.color;
            c.a = newOpacity;
            _childRenderers [i].color = c;
        }
        _opacity = newOpacity;
    }


    public float GetOpacity()
    {
        return _opacity;
    }

}
