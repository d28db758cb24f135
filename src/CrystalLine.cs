/*
 * Stacks crystals vertically and recycles them. Start creates perTypeCache copies of each
 * prototype 0.65 apart, and each key press moves the first crystal above the last.
 */
using System.Collections.Generic;
using UnityEngine;
using Core;

public class CrystalLine : MonoBehaviour
{
    public List<GameObject> listCrystalType;
    List<Crystal> listCrystal = new List<Crystal>();
    public int perTypeCache = 5;

    void Start()
    {
        Vector3 pos = Vector3.zero;
        for (int i = 0; i < perTypeCache; i++)
        {
            foreach (GameObject obj in listCrystalType)
            {
                GameObject instanceObj = Instantiate(obj);
                instanceObj.transform.parent = transform;
                instanceObj.transform.localPosition += pos;
                pos += Vector3.up * 0.65f;
                listCrystal.Add(instanceObj.GetComponent<Crystal>());
            }
        }
    }

    public void Pop()
    {
        // Places the first crystal 0.65 above the last, then moves it to the end of the list so
        // the list order follows the stack; an empty list throws.
        listCrystal[0].transform.localPosition = listCrystal[listCrystal.Count - 1].transform.localPosition + Vector3.up * 0.65f;
        var first = listCrystal[0];
        listCrystal.RemoveAt(0);
        listCrystal.Add(first);
    }

    void Update()
    {
        if (Input.anyKeyDown)
        {
            Pop();
        }
    }
}
