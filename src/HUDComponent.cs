/*
 * Keeps the camera on this GameObject matched to the object named MainCamera, copying its
 * orthographic size and position in LateUpdate, after Update-time camera moves.
 */
using UnityEngine;

public class HUDComponent : MonoBehaviour
{
    private Camera mainCamera;
    private Transform mainCameraTrans;

    private Camera hudCamera;

    // Use this for initialization
    void Awake ()
    {
        hudCamera = gameObject.GetComponent<Camera>();
    }
	
	// Update is called once per frame
	void LateUpdate () {
        // The lookup by name repeats each frame until that object exists; after that the cached
        // reference is reused.
        if (mainCamera == null && GameObject.Find("MainCamera"))
        {
            mainCameraTrans = GameObject.Find("MainCamera").transform;
            mainCamera = mainCameraTrans.GetComponent<Camera>();
        }

        if(mainCamera)
        {
            hudCamera.orthographicSize = mainCamera.orthographicSize;
            transform.position = mainCameraTrans.position;
        }
	}
}
