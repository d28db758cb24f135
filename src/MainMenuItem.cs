/*
 * Attaches a MainMenuWidget.LocalState value, set in the inspector, to an object.
 */
using UnityEngine;

public class MainMenuItem : MonoBehaviour {

    public MainMenuWidget.LocalState state;
}
