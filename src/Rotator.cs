/*
 * Each frame, turns the object by per-axis degrees-per-second scaled by deltaTime, so the turning
 * speed does not depend on frame rate.
 */
using UnityEngine;

public class Rotator : MonoBehaviour 
{
    public float xDegreesPerSecond = 1.0f; 
    public float yDegreesPerSecond;
    public float zDegreesPerSecond;
    public bool localSpace;
    
    void Update()
    {
        float time = Time.deltaTime;
        Quaternion rotation = Quaternion.Euler(xDegreesPerSecond * time, yDegreesPerSecond * time, zDegreesPerSecond * time);
        
        if(localSpace)
        {
            // Right-multiplying applies the step about the object's own axes.
            transform.localRotation = transform.localRotation * rotation;
        }
        else
        {
            // Left-multiplying applies the step about the world's axes.
            transform.rotation = rotation * transform.rotation;
        }
    }
}
