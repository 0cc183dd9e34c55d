/*
 * Turns this object every frame to face the main camera, sharing its up vector.
 */
using UnityEngine;

public class SceneBillBoard : MonoBehaviour
{
    void Update()
    {
        transform.LookAt(Camera.main.transform, Camera.main.transform.up);
    }
}
