using UnityEngine;

public class Beard : MonoBehaviour
{
	public BeardType type;
}
