// Stand-in for the NGUI interface kit: labels, sprites and atlases, buttons, a grid that lays out
// its children, a scroll view and NGUITools. Nothing is drawn; the start prints the shown labels.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISpriteData
{
    public string name;
}

/// <summary>A blank atlas has no sprites.</summary>
public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string name)
    {
        return spriteList.Find(x => x.name == name);
    }
}

public class UISprite : MonoBehaviour
{
    public UIAtlas atlas;
    public string spriteName;
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
}

/// <summary>
/// repositionNow lays the active children out in a column on the grid's next update, then calls
/// onReposition.
/// </summary>
public class UIGrid : MonoBehaviour
{
    public delegate void OnReposition(bool isResetPosition = true);

    public OnReposition onReposition;
    public bool repositionNow;
    public float cellHeight = 100f;

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public void Reposition()
    {
        int row = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                child.localPosition = new Vector3(0, -cellHeight * row++, 0);
            }
        }
        if (onReposition != null)
        {
            onReposition();
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    /// <summary>Scrolls back to the start of the content.</summary>
    public void ResetPosition()
    {
        transform.localPosition = Vector3.zero;
    }
}

public static class NGUITools
{
    /// <summary>A copy of the prefab as the last child of parent, at the parent's place.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.rotation = parent.transform.rotation;
        return go;
    }

    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
    }

    public static void Destroy(Object obj)
    {
        Object.Destroy(obj);
    }
}
