using UnityEngine;

/// <summary>
/// Overrides nothing, so every Skill hook keeps its empty base behaviour.
/// </summary>
public class PhantomFire : Skill
{
}
