/*
 * Serializable pairing of a hero tag with a scene transform.
 */
using UnityEngine;
using System;

[Serializable]
public class HeroPosition
{
    public HeroTag heroTag;
    public Transform heroTransform;
    public HeroPosition() { }
}
