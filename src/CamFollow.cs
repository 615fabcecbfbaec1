using UnityEngine;

public class CamFollow : MonoBehaviour {

    public GameObject _target;
    Vector3 _offset;
    [Range(0, 1)]
    public float _smoothDamping;
    Vector3 _newPos;

	// Use this for initialization
	void Start ()
    {
        // The offset is taken once, so the camera keeps its starting distance to the target.
        _offset = transform.position - _target.transform.position;
	}
	
	// Update is called once per frame
	void LateUpdate ()
    { 
            // Runs in LateUpdate so it uses the target's position after this frame's movement.
            transform.position = _target.transform.position + _offset;
	}
}
