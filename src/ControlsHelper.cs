using UnityEngine;
using ControlFreak2;
using UnityEngine.UI;

/// <summary>
/// Hides its Text at start and toggles it with F1.
/// </summary>
public class ControlsHelper : MonoBehaviour
{
	private Text helpText;

	// Use this for initialization
	void Awake ()
	{
		this.helpText = this.GetComponent<Text>();
		this.helpText.enabled = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (CF2Input.GetKeyDown(KeyCode.F1))
			this.helpText.enabled = !this.helpText.enabled;
	}
}
