using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The parts of a generated own-course button: its number and its settings button.
/// </summary>
public class ButtonCustomSetButtonsScript : MonoBehaviour {
	public Text NumberText;
	public GameObject buttonSettings;
}
