/*
 * At Start, adds an Owvlab component to its own GameObject and keeps the OwvlabContext that its
 * Init call returns when given a server URL and three account strings.
 */
using Com.Pelnetor.Buskit3D.BuskitPrefabs;
using Com.Pelnetor.Buskit3D.BusPelnetorMajor;
using Com.Pelnetor.Buskit3D.OwvlabMajor;
using UnityEngine;
using UnityEngine.UI;

public class RNR_User : MonoBehaviour
{
    public OwvlabContext owvlabContext;
    

    void Start()
    {
        Owvlab owvlab = gameObject.AddComponent<Owvlab>();
        owvlabContext = owvlab.Init(
            "http://market.example:8888/Market",
            "YOUR_APP_GUID",
            "YOUR_APP_KEY",
            "YOUR_ACCOUNT"
        );
    }

    void Update()
    {
    }
}
