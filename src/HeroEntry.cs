/*
 * Serializable pairing of a hero's data with its controller; Init hands the model to the
 * controller.
 */
using System;
using UnityEngine;

[Serializable]
public class HeroEntry
{
    public HeroModel heroModel;
    public TapCharacterController heroController;
    public HeroEntry() { }

    public void Init(){
		heroController.Init (heroModel);
	}
}
