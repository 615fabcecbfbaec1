using UnityEngine;

public class Destroy : MonoBehaviour {

	// Update is called once per frame
	void Update () {

        // A container removes itself once every child has been destroyed. This is checked each
        // frame.
        if (transform.childCount==0)
        {
            Destroy(gameObject);
        }
	}
}
