/*
 * Destroys its own GameObject when DestroySelf is called, with no kill count or effects.
 */
using UnityEngine;

public class EnemyNullFix : MonoBehaviour {
	private void  DestroySelf ( )  {
		Destroy(gameObject);
	}
}
