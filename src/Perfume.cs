/*
 * Perfume tool. While it is selected, touched pieces go to ToolController. A tap starts its spray
 * particles and perfume sound. Deselecting stops both and also calls ToolController's deselect
 * handler. Handlers are added to GameManager's events on enable and removed on disable.
 */
using UnityEngine;

public class Perfume : Tools
{
	public ParticleSystem effect;
	protected override void OnEnable()
	{
		base.OnEnable();
		//Select Tool Events
		GameManager.instance.OnSelectTool += Shaving;
		GameManager.instance.OnDeselectTool += OnDeselect;
		GameManager.instance.OnDeselectTool += ToolController.instance.OnDeselectTool;
		GameManager.instance.OnTapTool += PlaySound;
		// Deselect handlers run in the order they were added: OnDeselect, then the controller's
		// handler, then StopSound.
		GameManager.instance.OnDeselectTool += StopSound;


	}

	void OnDisable()
	{
		//Select Tool Events
		GameManager.instance.OnSelectTool -= Shaving;
		GameManager.instance.OnDeselectTool -= OnDeselect;
		GameManager.instance.OnDeselectTool -= ToolController.instance.OnDeselectTool;
		GameManager.instance.OnTapTool -= PlaySound;
		GameManager.instance.OnDeselectTool -= StopSound;
	}


	public override void OnCollisionDetection(Collider other)
	{
		if (!IsSelected || canLerp)
			return;
		if (other.gameObject.tag != Tags.player&& other.gameObject.tag != Tags.devider&& canDetectCollision)
		{
			ToolController.instance.ToolCollide(other.gameObject);

		}
	}

	void PlaySound(){
		effect.Play ();
		SoundController.instance.PerfumeSound (true);
	}

	void StopSound(){
		effect.Stop ();
		SoundController.instance.PerfumeSound (false);
	}
}
