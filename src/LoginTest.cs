/*
 * A phone-and-password login screen. Enter or the login button sets a flag, and Update turns that
 * flag into a form POST once both fields are filled. The server's msg text is written into
 * tipText. Update then reads tipText back as a status value: "1" or "2" stores the phone number as
 * UserID and loads scene 1, and any other message clears after about three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using LitJson;
using EventSystem = UnityEngine.EventSystems.EventSystem;

public class LogInTest : MonoBehaviour
{
    /// <summary>
    /// Form field names for the phone number and password in the POST body.
    /// </summary>
    private const string phone = "phone";
    private const string password = "password";

    public InputField phoneNumber;
    public InputField passWordText;
    public Text tipText;

    private bool isClickLogin;
    [SerializeField]
    private string postUrl = "http://203.0.113.10/portal/api/dangerous/info/login";//正式日志登录地址
    void Start()
    {
        EventSystem.current.SetSelectedGameObject(phoneNumber.gameObject);
    }

    // Update is called once per frame
    float times;
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            isClickLogin = true;
        }

        if (isClickLogin)
        {
            if (phoneNumber.text != "" && passWordText.text != "")
            {
                StartCoroutine(PostForm());


                // The flag is cleared in both branches, so one key press or click sends at most
                // one request.
                isClickLogin = false;
            }
            else
            {
                tipText.text = "账号密码不能为空";
                isClickLogin = false;
            }

        }
        if (tipText.text == "1" || tipText.text == "2")
        {
            tipText.text = "";

            // PlayerPrefs keeps the phone number across the scene load as UserID.
            PlayerPrefs.SetString("UserID", phoneNumber.text);
            SceneManager.LoadScene(1);
        }
        else if (tipText.text == "手机号不存在")
        {
            tipText.text = "账号不存在";
            // The phone-not-found reply is swapped for an account-not-found text. From the next
            // frame on, that text falls to the last branch, which keeps counting the same timer.
            times += Time.deltaTime;
            if (times>=3.0f)
            {
                tipText.text = "";
                times = 0;
            }
        }
        else if (tipText.text != "")
        {
            // times grows by each frame's delta while a tip is shown. At 60 frames per second it
            // passes 3.0 after about 180 frames, and then the tip and the timer reset.
            times += Time.deltaTime;
            if (times >= 3.0f)
            {
                tipText.text = "";
                times = 0;
            }
        }
    }

    IEnumerator PostForm(){
        WWWForm wwwForm = new WWWForm ();
        wwwForm.AddField (phone, phoneNumber.text);
        wwwForm.AddField (password,passWordText.text);
        UnityWebRequest request = UnityWebRequest.Post(postUrl, wwwForm); 
		yield return request.SendWebRequest();  
	    if (request.isHttpError || request.isNetworkError) {
			Debug.LogError(request.error);
	    } else {
            // Show results as text
			var jsonData = JsonMapper.ToObject(request.downloadHandler.text);
			Debug.Log(jsonData["msg"]);
			tipText.text = jsonData["msg"].ToString();
		}
		request.Dispose();
    }
    //登录
    public void ClickLoginBut()
    {
        isClickLogin = true;
    }

}
