/*
 * Shows the assigned Arrow object while a collider tagged Player is inside this trigger, and hides
 * it when that collider leaves.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bomb : MonoBehaviour
{
    [SerializeField] private GameObject Arrow;

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            Arrow.SetActive(true);
        }
    }
    private void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            Arrow.SetActive(false);
        }
    }
}
