/*
 * When an object tagged GlassBall enters this trigger, turns on every listed cup collider, the
 * reverse of Floor's trigger.
 */
using UnityEngine;
using LevelPackCreator;

public class EnableBar : MonoBehaviour
{
    public GameObject[] CupCollidersBox;
    public GameObject[] CupCollidersCircle;
    void OnTriggerEnter2D(Collider2D target)
    {

        if (target.tag == "GlassBall")
        {
            foreach (var item in CupCollidersCircle)
            {
                // Each item must carry the matching collider type, or GetComponent returns null
                // and this throws.
                item.transform.GetComponent<CircleCollider2D>().enabled = true;
            }
            foreach (var item in CupCollidersBox)
            {
                item.transform.GetComponent<BoxCollider2D>().enabled = true;
            }
        }
    }

}
