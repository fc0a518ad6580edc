/*
 * An empty MonoBehaviour whose Start and Update do nothing when Unity calls them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using EventSystem = UnityEngine.EventSystems.EventSystem;

public class LogInTest3 : MonoBehaviour
{    
    void Start()
    {
    }

    void Update()
    {
    }
}
