/*
 * The endless-mode twin of the floor remover: same tags and the same objects destroyed, but floors
 * drop the first entry of BuildInfinity's cupList.
 */
using UnityEngine;

public class DestroyPointInfinity : MonoBehaviour {

	void OnTriggerEnter2D (Collider2D target) {
		if(target.tag == "Floor"){
			BuildInfinity.instance.cupList.RemoveAt(0);
			Destroy(target.transform.parent.gameObject);
		}else if(target.tag == "Rocket" || target.tag == "Spring"){
			Destroy(target.transform.parent.gameObject);
		}else if(target.tag == "BlockItem"){
			Destroy(target.gameObject);
		}
	}

}
