/*
 * Pairs a hero tag with a "new" marker object, both set in the inspector.
 */
using UnityEngine;

public class SkillHeroSelector : MonoBehaviour
{
    public HeroTag heroTag;
    public GameObject newGo;
}
