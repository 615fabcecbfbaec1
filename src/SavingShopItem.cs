/*
 * Restores a shop item's bought state: a stored 1 under the object's name activates its first
 * child, and an active first child hides the second.
 */
using UnityEngine;

public class SavingShopItem : MonoBehaviour {

	// Use this for initialization
	void Start () {
        if (PlayerPrefs.GetInt(gameObject.name)==1)
        {
            gameObject.transform.GetChild(0).transform.gameObject.SetActive(true);
        }
        if (gameObject.transform.GetChild(0).transform.gameObject.activeInHierarchy)
        {
            gameObject.transform.GetChild(1).transform.gameObject.SetActive(false);
        }
	}
}
