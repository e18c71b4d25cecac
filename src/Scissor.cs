/*
 * Scissor for haircuts. A tap sets the animator's "Scissor" integer to 1 and starts the scissor
 * sound. Deselecting sets it back to 0, stops the sound and calls HairToolController's deselect
 * handler. Each hair piece touched while selected spawns the fall effect at the piece. The piece
 * is then reported to HairToolController and deactivated.
 */
using UnityEngine;

public class Scissor :Tools {

	public Animator anim;

	protected override void OnEnable()
	{
		base.OnEnable();
		//Select Tool Events
		GameManager.instance.OnSelectTool += Shaving;
		GameManager.instance.OnTapTool += ScissorAnimPlay;
		GameManager.instance.OnDeselectTool += OnDeselect;
		GameManager.instance.OnDeselectTool += ScissorAnimStop;


	}

	void OnDisable()
	{
		//Select Tool Events
		GameManager.instance.OnSelectTool -= Shaving;
		GameManager.instance.OnTapTool -= ScissorAnimPlay;
		GameManager.instance.OnDeselectTool -= ScissorAnimStop;
		GameManager.instance.OnDeselectTool -= OnDeselect;
	}


	public override void OnCollisionDetection(Collider other)
	{
		if (!IsSelected || canLerp)
			return;
		if (other.gameObject.tag != Tags.player && other.gameObject.tag != Tags.devider && canDetectCollision) 
		{

			GameObject go = PoolManager.instance.GetObjectFromPool(GameManager.instance.beardFallEffect,10);
			go.transform.position = other.transform.position;
			go.transform.rotation = Camera.main.transform.parent.rotation;
			// The controller receives the piece while it is still active, and only then is it
			// hidden.
			HairToolController.instance.ToolCollide(other.gameObject);
			other.gameObject.SetActive (false);

		}
	}

	void ScissorAnimPlay()
	{
		anim.SetInteger ("Scissor", 1);
		PlaySound ();
	}
	void ScissorAnimStop()
	{
		anim.SetInteger ("Scissor", 0);
		StopSound ();
		HairToolController.instance.OnDeselectTool ();
	}

	void PlaySound(){
		SoundController.instance.ScissorSound (true);
	}

	void StopSound(){
		SoundController.instance.ScissorSound (false);
	}

}
