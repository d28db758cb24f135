/*
 * Serializable data for one special skill: its name, its format-string detail, its scriptName and
 * its price.
 */
using UnityEngine;

[System.Serializable]
public class SpecialSkillModel
{
    public string name;
    public string detail;
    public string scriptName;
    public double price;
}
