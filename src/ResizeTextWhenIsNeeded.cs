/*
 * Shrinks a label's font by one point per frame while its height exceeds _limitSize, stopping at
 * 18, and marks the bar row for redraw after each step. For example, a 24-point label that stays
 * too tall takes six frames to reach 18. _fontSize is read only in Start, so if the label was
 * unset then, it stays 0 and the font never shrinks.
 */
using UnityEngine;

public class ResizeTextWhenIsNeeded : MonoBehaviour {
    
    public UILabel label;
    public int _limitSize = 140;
    private int _fontSize;
    private int _fontMinSize = 18;
    public BarItem barItem;
    // Use this for initialization
    void Start () {
        if (label != null)
        {
            _fontSize = label.fontSize;
        }
    }

    // Update is called once per frame
    void Update () {
        if(label != null)
        {
            if (label.localSize.y > _limitSize && _fontSize > _fontMinSize)
            {
                _fontSize--;
                label.fontSize = _fontSize;

                Debug.Log("el nuevo tamaño es " + label.fontSize);
                if(barItem != null)
                {
                    barItem.Dirt();
                }
            }
        }
    }
}
