/*
 * Pressure buttons: while something enters a button's trigger, every gate with the matching colour
 * tag is hidden and made passable, and leaving the trigger restores them.
 */
using UnityEngine;

public class ButtonController : MonoBehaviour {

	// OPEN SPECIFIC GATES WHEN BUTTONS ARE PRESSED
	void OnTriggerEnter2D(Collider2D other)
	{
		// Each enter or exit toggles all matching gates, so with two objects on one button the
		// gates close as soon as the first one leaves.
		if (gameObject.tag == "ButtonGreen") {OpenGates ("GateGreen");}
		if (gameObject.tag == "ButtonYellow") {OpenGates ("GateYellow");}
	}
	void OnTriggerExit2D(Collider2D other)
	{
		if (gameObject.tag == "ButtonGreen") {CloseGates ("GateGreen");}
		if (gameObject.tag == "ButtonYellow") {CloseGates ("GateYellow");}
	}
	//DISABLE GATE COLLIDERS AND SPRITE RENDERERS (FIND GATE AND BUTTON NAMES)
	void OpenGates(string gateName)
	{
		GameObject[] gates;
		gates = GameObject.FindGameObjectsWithTag(gateName);
		// The gate sound plays on every open or close, even when no object carries the tag.
		SoundManager.instance.PlaySingle (GameManager.instance.gateSound);
		for (int i = 0; i < gates.Length; i++)
		{
			gates[i].GetComponent<SpriteRenderer>().enabled = false;
			gates[i].GetComponent<BoxCollider2D>().enabled = false;
		}
	}
	void CloseGates(string gateName)
	{
		GameObject[] gates;
		gates = GameObject.FindGameObjectsWithTag(gateName);
		SoundManager.instance.PlaySingle (GameManager.instance.gateSound);
		for (int i = 0; i < gates.Length; i++)
		{
			gates[i].GetComponent<SpriteRenderer>().enabled = true;
			gates[i].GetComponent<BoxCollider2D>().enabled = true;
		}
	}
}
