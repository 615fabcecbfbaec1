/*
 * Spins the object about its y axis: Gem-tagged objects turn _rotspeed degrees per second, and
 * others turn _propellerRotSpd degrees per frame.
 */
using UnityEngine;

public class Gem : MonoBehaviour {

    public float _rotspeed = 60;
    public float _propellerRotSpd = 100;

	// Update is called once per frame
	void Update ()
    {
        if (gameObject.CompareTag("Gem"))
        {
            transform.Rotate(0, _rotspeed * Time.deltaTime, 0);
        }
        else
        {
            transform.Rotate(0, _propellerRotSpd, 0);
        }
	}
}
