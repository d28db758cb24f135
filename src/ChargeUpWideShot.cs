/*
 * Declares a skill type that adds nothing to its Skill base class.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using Core;
using DG.Tweening;

public class ChargeUpWideShot : Skill
{
}
