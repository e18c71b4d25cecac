/*
 * Razor tool for shaving. Each beard piece it touches while selected spawns a pooled fall effect
 * sized to the piece. The razor sound plays, the piece is hidden and its BeardDetails entry is
 * dropped from GameManager.currentBeard. It has no tap handler.
 */
using UnityEngine;

public class Razor :Tools {
	protected override void OnEnable()
	{
		base.OnEnable();
		//Select Tool Events
		GameManager.instance.OnSelectTool += Shaving;
		GameManager.instance.OnDeselectTool += OnDeselect;


	}

	void OnDisable()
	{
		//Select Tool Events
		GameManager.instance.OnSelectTool -= Shaving;
		GameManager.instance.OnDeselectTool -= OnDeselect;
	}


	public override void OnCollisionDetection(Collider other)
	{
		if (!IsSelected || canLerp)
			return;
		if (other.gameObject.tag != Tags.player&& other.gameObject.tag != Tags.devider&& canDetectCollision)
		{
			GameObject go = null;
			// Every non-player, non-divider collider reaching here must carry a Beard component.
			if (other.gameObject.GetComponent<Beard> ().type == BeardType.Large) {
				go = PoolManager.instance.GetObjectFromPool(GameManager.instance.beardFallEffect,10);
			} else {
				go = PoolManager.instance.GetObjectFromPool(GameManager.instance.smallBeardFallEffect,10);
			}
			SoundController.instance.RazorSound ();
			go.transform.position = other.transform.position;
			go.transform.rotation = Camera.main.transform.parent.rotation;
			other.gameObject.SetActive (false);

			string name = other.gameObject.name;
			// The entry is matched by GameObject name, so piece names must be unique within
			// currentBeard.
			BeardDetails bd = GameManager.instance.currentBeard.Find(x => x.name == name);
			GameManager.instance.currentBeard.Remove(bd);

		}
	}

}
