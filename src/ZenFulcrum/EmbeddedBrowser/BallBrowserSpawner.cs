/*
 * Opens new browser windows as physics balls. Start registers this object as the NewBrowser window
 * handler, and each CreateBrowser call builds a Rigidbody sphere of the given size carrying its
 * own Browser at the spawn point.
 */
using System;
using UnityEngine;

namespace ZenFulcrum.EmbeddedBrowser
{
    [RequireComponent(typeof(Browser))]
    public class BallBrowserSpawner : MonoBehaviour, INewWindowHandler
    {
        public Transform spawnPosition;
        public float size;
        public void Start()
        {
            GetComponent<Browser>().SetNewWindowHandler(Browser.NewWindowAction.NewBrowser, this);
        }
        
        public Browser CreateBrowser(Browser parent)
        {
            GameObject ball = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            ball.AddComponent<Rigidbody>();
            ball.transform.localScale = new Vector3(size, size, size);
            // One random value of up to 0.01 is added to all three axes, so balls spawned at the
            // same point do not sit exactly on top of one another.
            ball.transform.position = spawnPosition.position + Vector3.one * UnityEngine.Random.value * 0.01f;
            Browser browser = ball.AddComponent<Browser>();
            browser.UIHandler = null;
            browser.Resize(110, 110);
            return browser;
        }
    }
}
