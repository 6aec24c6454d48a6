/*
 * Asset holding, for each prefab GUID, arrays of Vector3 and Quaternion data. GetPrefabData does a
 * linear scan and returns the first entry whose GUID matches exactly, or null.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrefabBoundingBoxData : ScriptableObject
{
    public List<Prefab> prefabs = new List<Prefab>();
    
    public Prefab GetPrefabData(string guid)
    {
        for(int i = 0; i < prefabs.Count; i++)
        {
            if(prefabs[i].GUID == guid)
            {
                return prefabs[i];
            }
        }

        return null;
    }
    
    [System.Serializable]
    public class Prefab
    {
        public string GUID;

        public Vector3[] centers;
        public Vector3[] sizes;

        public Vector3[] positions;
        public Quaternion[] rotations;
    }
}
