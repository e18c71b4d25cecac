/*
 * Marks a beard object with a size category, Small or Large, set per instance.
 */
using UnityEngine;

public enum BeardType { Small, Large }

public class Beard : MonoBehaviour
{
	public BeardType type;
}
