using UnityEngine;
using DG.Tweening;

public class StarScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        
    }

	// Update is called once per frame
		void Update () {
		// Each frame aims one degree further around Z, so the star keeps spinning.
		gameObject.RotateUpdate (transform.eulerAngles + new Vector3(0,0,1), 1);
		}
}
