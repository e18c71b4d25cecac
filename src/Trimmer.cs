/*
 * Trimmer tool. It shortens large beard pieces it touches while selected: each becomes Small and
 * takes the short material. It also spawns the fall effect and has its currentBeard entry retyped.
 * A tap starts the trimmer sound and deselecting stops it. Unlike the lotion-style tools, it
 * leaves ToolController's deselect handler unsubscribed.
 */
using UnityEngine;

public class Trimmer :Tools {
	public Material mat;
	protected override void OnEnable()
	{
		base.OnEnable();
		//Select Tool Events
		GameManager.instance.OnSelectTool += Shaving;
		GameManager.instance.OnTapTool += PlaySound;
		GameManager.instance.OnDeselectTool += OnDeselect;
		GameManager.instance.OnDeselectTool += StopSound;

	}

	void OnDisable()
	{
		//Select Tool Events
		GameManager.instance.OnSelectTool -= Shaving;
		GameManager.instance.OnDeselectTool -= OnDeselect;
		GameManager.instance.OnTapTool -= PlaySound;
		GameManager.instance.OnDeselectTool -= StopSound;
	}


	public override void OnCollisionDetection(Collider other)
	{
		
		if (!IsSelected || canLerp)
			return;
		if (other.gameObject.tag != Tags.player && other.gameObject.tag != Tags.devider && canDetectCollision) 
		{
			// Only Large pieces change, so touching a trimmed piece again does nothing.
			if (other.gameObject.GetComponent<Beard> ().type == BeardType.Large) {
				other.gameObject.GetComponent<Beard> ().type = BeardType.Small;
				other.gameObject.GetComponent<MeshRenderer> ().material = mat;
				GameObject go = PoolManager.instance.GetObjectFromPool(GameManager.instance.beardFallEffect,10);
				go.transform.position = other.transform.position;
				go.transform.rotation = Camera.main.transform.parent.rotation;
				string name = other.gameObject.name;
				BeardDetails bd = GameManager.instance.currentBeard.Find(x => x.name == name);
				// Removing and re-adding the entry puts it at the end of currentBeard with its new
				// Small type.
				GameManager.instance.currentBeard.Remove(bd);
				bd.type = BeardType.Small;
				GameManager.instance.currentBeard.Add (bd);
			}
		}
	}

	void PlaySound(){
		SoundController.instance.TrimmerSound (true);
	}

	void StopSound(){
		
		SoundController.instance.TrimmerSound (false);
	}
}
