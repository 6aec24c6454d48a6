// Replacement for the UI toolkit's instantiator: it makes an instance of its prefab under itself.
using UnityEngine;

public class Instantiator2 : MonoBehaviour
{
    public GameObject prefab;
    public bool DisableAutomaticInstanceCreation;

    private GameObject instance;

    /// <summary>Unless disabled, the instance is made at the start.</summary>
    private void Start()
    {
        if (!DisableAutomaticInstanceCreation) GetInstanceAs<Transform>();
    }

    public T GetInstanceAs<T>()
    {
        if (instance == null)
        {
            instance = (GameObject)Instantiate(prefab);
            instance.transform.parent = transform;
        }
        return instance.GetComponent<T>();
    }
}
