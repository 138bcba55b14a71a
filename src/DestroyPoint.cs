/*
 * Destroys floors, rockets, springs and block items that enter this trigger. Each floor also drops
 * cupList's first entry, so floors must arrive in list order.
 */
using UnityEngine;

public class DestroyPoint : MonoBehaviour {

	void OnTriggerEnter2D (Collider2D target) {
		if(target.tag == "Floor"){
			BuildFloors.instance.cupList.RemoveAt(0);
			Destroy(target.transform.parent.gameObject);
		}else if(target.tag == "Rocket" || target.tag == "Spring"){
			Destroy(target.transform.parent.gameObject);
		}else if(target.tag == "BlockItem"){
			Destroy(target.gameObject);
		}
	}

}
