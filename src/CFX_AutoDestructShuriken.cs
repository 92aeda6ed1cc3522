using System.Collections;
using UnityEngine;

/*
 * This is a simple shuriken auto destruct callback.
 * The script will check if the particle system has died, in which case it will destroy the gameobject.
 * Otherwise it will check each 1/2 of a second if the effect has died. (Corountines are used to prevent constant per frame checks, and updates)
 * Alternatively this is quite useful for just running a looped check, if you have ambient effects that you only want to play for a certain period.
*/
[RequireComponent (typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;
	
	void OnEnable()
	{
		// Started by name, so the string must match the method. OnEnable restarts the check each
		// time the object is reactivated.
		StartCoroutine("CheckIfAlive");
	}
	
	IEnumerator CheckIfAlive ()
	{
		ParticleSystem ps = GetComponent<ParticleSystem>();
		
		// The first check only happens after half a second. IsAlive(true) also counts child
		// systems, so every child must have finished.
		while(ps != null)
		{
			yield return new WaitForSeconds(0.5f);
			if(!ps.IsAlive(true))
			{
				// Deactivating keeps the object for reuse. Otherwise it is destroyed.
				if(OnlyDeactivate)
				{
					this.gameObject.SetActive(false);
				}
				else
					GameObject.Destroy(this.gameObject); 
				// Ends the loop so a dead effect is handled only once.
				break;
			}
		}
	}
}
