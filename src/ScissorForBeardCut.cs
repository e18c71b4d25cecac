/*
 * Scissor for long beards. It shortens each large beard piece it touches while selected, rather
 * than removing it. The piece becomes Small, gets the short material, spawns the fall effect and
 * has its currentBeard entry updated. Tap and deselect drive the "Scissor" animator value and the
 * scissor sound, as the haircut scissor does.
 */
using UnityEngine;

public class ScissorForBeardCut :Tools {

	public Animator anim;
	public Material mat;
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

			// Small pieces are ignored, so each piece is cut only once.
			if (other.gameObject.GetComponent<Beard> ().type == BeardType.Large) {
				other.gameObject.GetComponent<Beard> ().type = BeardType.Small;
				other.gameObject.GetComponent<MeshRenderer> ().material = mat;
				GameObject go = PoolManager.instance.GetObjectFromPool(GameManager.instance.beardFallEffect,10);
				go.transform.position = other.transform.position;
				go.transform.rotation = Camera.main.transform.parent.rotation;
				string name = other.gameObject.name;
				BeardDetails bd = GameManager.instance.currentBeard.Find(x => x.name == name);
				// The entry is removed, retyped and added again, so it moves to the end of
				// currentBeard.
				GameManager.instance.currentBeard.Remove(bd);
				bd.type = BeardType.Small;
				GameManager.instance.currentBeard.Add (bd);
			}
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
		// The call is skipped when no HairToolController instance exists.
		if (HairToolController.instance != null)
			HairToolController.instance.OnDeselectTool ();
	}

	void PlaySound(){
		SoundController.instance.ScissorSound (true);
	}

	void StopSound(){
		SoundController.instance.ScissorSound (false);
	}

}
