/*
 * Copies the serialized fog color, density, mode and distances into Unity's global RenderSettings
 * when ApplyToRenderSettings is called.
 */
using UnityEngine;
public class GameRenderSettings : MonoBehaviour
{
		public Color fogColor;
        public float fogDensity;
        public FogMode fogMode;
        public float fogStartDistance;
        public float fogEndDistance;

        public void ApplyToRenderSettings()
        {
            // Fog is switched off even though every fog value is still copied, so those values
            // only show if fog is later enabled.
            RenderSettings.fog = false;
            RenderSettings.fogColor = fogColor;
            RenderSettings.fogDensity = fogDensity;
            RenderSettings.fogMode = fogMode;
            RenderSettings.fogStartDistance = fogStartDistance;
            RenderSettings.fogEndDistance = fogEndDistance;
        }

}
