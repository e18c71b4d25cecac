/*
 * Towel tool. While it is selected, each touched piece plays the towel sound, is reported to
 * ToolController and then has its renderer hidden. It has no tap handler. Deselecting also calls
 * ToolController's deselect handler.
 */
using UnityEngine;

public class Towel : Tools
{
	protected override void OnEnable()
	{
		base.OnEnable();
		//Select Tool Events
		GameManager.instance.OnSelectTool += Shaving;
		GameManager.instance.OnDeselectTool += OnDeselect;
		GameManager.instance.OnDeselectTool += ToolController.instance.OnDeselectTool;


	}

	void OnDisable()
	{
		//Select Tool Events
		GameManager.instance.OnSelectTool -= Shaving;
		GameManager.instance.OnDeselectTool -= OnDeselect;
		GameManager.instance.OnDeselectTool -= ToolController.instance.OnDeselectTool;
	}


	public override void OnCollisionDetection(Collider other)
	{
		if (!IsSelected || canLerp)
			return;
		if (other.gameObject.tag != Tags.player&& other.gameObject.tag != Tags.devider&& canDetectCollision)
		{
			SoundController.instance.TowelSound ();
			ToolController.instance.ToolCollide(other.gameObject);
			// Hiding comes after the report, so the controller sees the piece while it is still
			// visible.
			other.gameObject.GetComponent<Renderer> ().enabled = false;
		}
	}
}
