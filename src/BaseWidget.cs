/*
 * Concrete widget that adds nothing to the inherited lifecycle.
 */
using UnityEngine;

public class BaseWidget : AbstractWidget
{
}
