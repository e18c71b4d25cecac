/*
 * Shower tool. While it is selected, each touched piece has its renderer switched on and is then
 * reported to ToolController. A tap starts the water particles and shower sound. Deselecting stops
 * them and calls ToolController's deselect handler. Event handlers are added in OnEnable and
 * removed in OnDisable.
 */
using UnityEngine;

public class Shower : Tools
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
		if (!IsSelected || canLerp)
			return;
		if (other.gameObject.tag != Tags.player && other.gameObject.tag != Tags.devider && canDetectCollision) 
		{
			// Unlike the towel, the piece is made visible before ToolController sees it.
			other.gameObject.GetComponent<Renderer> ().enabled = true;
			ToolController.instance.ToolCollide(other.gameObject);
		}
	}

	void PlaySound(){
		effect.Play ();
		SoundController.instance.ShowerSound (true);
	}

	void StopSound(){
		effect.Stop ();
		SoundController.instance.ShowerSound (false);
	}
}
