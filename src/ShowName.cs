/*
 * At start, fills both text labels with the saved UserID preference, and DeletePrefs wipes every
 * saved preference.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShowName : MonoBehaviour
{
    public Text text1;
    public Text text2;
    // Use this for initialization
    void Start()
    {
        text1.text = PlayerPrefs.GetString("UserID");
        text2.text = PlayerPrefs.GetString("UserID");
    }
    public void DeletePrefs()
    {
        PlayerPrefs.DeleteAll();
    }
}
