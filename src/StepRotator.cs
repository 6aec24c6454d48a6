/*
 * Advances an angle at speed degrees per second and snaps it to the nearest multiple of 360/steps
 * before applying it as local z rotation. With steps at 0 or below it turns smoothly.
 */
using UnityEngine;

public class StepRotator : MonoBehaviour 
{
    public float speed = 180;
    public int steps = 12;
    private float zrotate;
    
    void Update() 
    {
        zrotate += speed * Time.deltaTime;
        float rotation = zrotate;
        if(steps > 0)
        {
            float degreesPerStep = 360f / steps;
            // With 12 steps each step is 30°, so 44° rounds to 30° and 46° to 60°.
            rotation = Mathf.RoundToInt(rotation / degreesPerStep) * degreesPerStep;
        }
        
        transform.localRotation = Quaternion.Euler(0, 0, rotation);
    }
}
