using UnityEngine;

/// <summary>
/// Sets the label text of a floating damage number.
/// </summary>
public class DamageText : MonoBehaviour {

    public UILabel labelDamage;
    GameObject mainGameObject;

	/// <summary>
	/// Shows the damage.
	/// </summary>
	/// <param name="text">Text.</param>
	public void ShowDamage(string text)
	{
        labelDamage.text = text;
    }
}
