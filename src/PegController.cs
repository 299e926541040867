using UnityEngine;

public class PegController : MonoBehaviour {
	public AudioClip bumpSound;
	SpriteRenderer spriteRenderer;
	public Sprite hitSprite;
	public Sprite normalSprite;

	// Use this for initialization
	void Start () {
		spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
	}

	/// <summary>
	/// Every contact flashes and plays the sound.
	/// </summary>
	void OnCollisionEnter2D(){
		SpriteFlash();
		SoundManager.instance.PlaySingle (bumpSound);
	}

	void SpriteFlash(){
		// sets to a new sprite for a small time then reverts back to normal
		spriteRenderer.sprite = hitSprite;
		// Each hit schedules its own revert after 0.1 s.
		Invoke ("BackToNormalSprite", 0.1f);
	}

	void BackToNormalSprite(){
		spriteRenderer.sprite = normalSprite;
	}
}
