using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// MyEvents.cs
/// MyEvents script
/// This script responds to various events like start, OnEnable,OnDisbale,OnTrigger etc
/// Uses unityEvents to call the signed functions on responding to a particular event
/// </summary>
public class MyEvents : MonoBehaviour{
	
	public UnityEvent on_Enable;            //On_Enbale Event handle
	public UnityEvent on_Disable;           //On_Disbale Event handle


	public UnityEvent player_Enter;         //On_Trigger Player Event handle
	public UnityEvent horse_Enter;          //On_Trigger Horse Event handle
	public UnityEvent ai_Enter;             //On_Trigger AI Event handle


    /// <summary>
    /// Called on Enable
    /// </summary>
	void OnEnable()
	{
		on_Enable.Invoke ();     
    }
    /// <summary>
    /// Called on Disbale
    /// </summary>
	void OnDisable()
	{
        on_Disable.Invoke();
    }
    /// <summary>
    /// Destroys the script(anaming for animationevent to call the Destroy scirpt) 
    /// </summary>
    public void Destroy()
    {
        // Removes only this component, not its GameObject, so animation events can call it by
        // name.
        Destroy(this);
    }

    /// <summary>
    /// Called on TriggerEnter
    /// </summary>
    /// <param name="col">Collider</param>
    void OnTriggerEnter(Collider col)
	{
		// Player and AI are matched by object name and Horse by tag.
		if (col.gameObject.name == "Player") {
			if (player_Enter != null) {
				player_Enter.Invoke ();
			}
			// Component removal is deferred to the end of the frame, so later checks in this call
			// can still fire. OnDisable, and thus on_Disable, runs on removal.
			Destroy (GetComponent<MyEvents>());
		}
		if (col.gameObject.tag == "Horse") {
			if ( horse_Enter != null) {
				horse_Enter.Invoke ();
			}
			Destroy (GetComponent<MyEvents>());
		}
		if (col.gameObject.name == "AI") {
			if (ai_Enter !=null) {
				ai_Enter.Invoke ();
			}
			Destroy (GetComponent<MyEvents>());
		}
	}
}
