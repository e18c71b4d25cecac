/*
 * Comb tool. While it is selected, each touched hair piece plays the comb sound, is reported to
 * HairToolController and then has its mesh made visible. It has no tap handler. Deselecting it
 * also notifies HairToolController.
 */
using UnityEngine;

public class Comb : Tools
{
	protected override void OnEnable()
	{
		base.OnEnable();
		//Select Tool Events
		GameManager.instance.OnSelectTool += Shaving;
		GameManager.instance.OnDeselectTool += OnDeselect;
		GameManager.instance.OnDeselectTool += HairToolController.instance.OnDeselectTool;


	}

	void OnDisable()
	{
		//Select Tool Events
		GameManager.instance.OnSelectTool -= Shaving;
		GameManager.instance.OnDeselectTool -= OnDeselect;
		GameManager.instance.OnDeselectTool -= HairToolController.instance.OnDeselectTool;
	}


	public override void OnCollisionDetection(Collider other)
	{
		if (!IsSelected || canLerp)
			return;
		if (other.gameObject.tag != Tags.player&& other.gameObject.tag != Tags.devider&& canDetectCollision)
		{
			SoundController.instance.CombSound ();
			HairToolController.instance.ToolCollide(other.gameObject);
			// The mesh is shown only after the controller has been given the piece.
			other.gameObject.GetComponent<MeshRenderer> ().enabled = true;
		}
	}


}
