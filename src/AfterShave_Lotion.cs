/*
 * Tool that, while selected, reports touched face pieces to ToolController and, on each tap,
 * starts a particle effect with the after-shave sound until the tool is deselected. Its handlers
 * join GameManager's select, tap and deselect events in OnEnable and leave them in OnDisable, so a
 * disabled lotion gets no events.
 */
using UnityEngine;

public class AfterShave_Lotion : Tools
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
		// A touch counts only while the tool is selected, not lerping and allowed to detect;
		// player and divider colliders are skipped.
		if (!IsSelected || canLerp)
			return;
		if (other.gameObject.tag != Tags.player&& other.gameObject.tag != Tags.devider&& canDetectCollision)
		{
			ToolController.instance.ToolCollide(other.gameObject);

		}
	}

	void PlaySound(){
		effect.Play ();
		SoundController.instance.AfterShavingSound (true);
	}

	void StopSound(){
		effect.Stop ();
		SoundController.instance.AfterShavingSound (false);
	}
}
