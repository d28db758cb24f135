/*
 * Declares a skill type with no members beyond what Skill provides.
 */
using UnityEngine;

public class AfterBurn : Skill
{
}
