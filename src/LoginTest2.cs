/*
 * An email login screen. Start loads the login address and an IP value from IP.json and stores the
 * IP in GlobeV.IP. Enter or the button sets a flag, and Update starts PostJson once both fields
 * are filled; PostJson posts the email and password as JSON. If msg is exactly "success", the
 * token is saved to PlayerPrefs and tipText becomes "1", which the next Update turns into loading
 * scene 1. Any other reply shows an error that clears after about three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using LitJson;
using System;
using System.IO;
using EventSystem = UnityEngine.EventSystems.EventSystem;

public class LogInTest2 : MonoBehaviour
{
    private string postUrl;
    //邮箱登录
    public InputField emailNumber;
    public InputField passWordText;
    public Text tipText;
    public Text dayin;

    private bool isClickLogin;

    void Start()
    {
        string path = Path.Combine(Application.streamingAssetsPath, "IP.json");

        if (File.Exists(path))
        {
            try
            {
                // 读取JSON文本
                string jsonText = File.ReadAllText(path);

                // 反序列化为类实例
                UrlData urlData = JsonMapper.ToObject<UrlData>(jsonText);

                // 获取指定参数
                postUrl = urlData.logIn;
                Debug.Log("当前登录地址：" + urlData.logIn);
                GlobeV.IP = urlData.ip;
                Debug.Log("当前加载地址：" + urlData.ip);
            }
            catch (Exception e)
            {
                Debug.LogError("JSON解析失败：" + e.Message);
            }
        }
        else
        {
            Debug.LogError("配置文件未找到！请确认文件路径：" + path);
        }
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
            if (emailNumber.text != "" && passWordText.text != "")
            {
                StartCoroutine(PostJson());
                isClickLogin = false;
            }
            else
            {
                tipText.text = "账号密码不能为空";
                isClickLogin = false;
            }

        }
        // tipText doubles as a status flag: the coroutine writes "1" on success, and this check
        // consumes it by clearing the text before loading scene 1. Unlike LogInTest, no user ID is
        // stored here.
        if (tipText.text == "1"||tipText.text == "2")
        {
            tipText.text = "";

            SceneManager.LoadScene(1);
        }
        // This runs in the same frame after the check above, so a consumed "1" never starts the
        // timer.
        if (tipText.text != "")
        {
            times += Time.deltaTime;
            if (times >= 3.0f)
            {
                tipText.text = "";
                times = 0;
            }
        }
    }

    /// <summary>
    /// A form-encoded counterpart to PostJson that handles the reply the same way.
    /// </summary>
    IEnumerator PostForm(){
        WWWForm wwwForm = new WWWForm ();
        wwwForm.AddField ("email", emailNumber.text);
        wwwForm.AddField ("password",passWordText.text);
        UnityWebRequest request = UnityWebRequest.Post(postUrl, wwwForm); 
		yield return request.SendWebRequest();  
	    if (request.isHttpError || request.isNetworkError) {
			Debug.LogError("网络错误："+request.error);
	    } else {
            // Show results as text
			var jsonData = JsonMapper.ToObject(request.downloadHandler.text);
			// msg is logged only when the reply is an object that contains it; otherwise null is
			// logged.
			Debug.LogError(jsonData.IsObject && jsonData.ContainsKey("msg") ? jsonData["msg"] : null);
            // dayin first shows the whole reply and is overwritten with the token on success.
            dayin.text = jsonData.ToString();
            // An exact, case-sensitive match, unlike the substring test used for registration.
            if (jsonData["msg"].ToString() == "success")
            {
                // The token is stored in PlayerPrefs under the key Token值, so it outlives this
                // scene.
                PlayerPrefs.SetString("Token值", jsonData["token"].ToString());
                dayin.text = jsonData["token"].ToString();
                tipText.text = "1";
            }

            else
            {
                tipText.text = "登录有误请重新输入";
            }
            
		}
    }

    IEnumerator PostJson()
    {
        // 创建数据对象
        var formData = new Root
        {
            email = emailNumber.text,
            password = passWordText.text
        };
        
        string jsonStr = JsonMapper.ToJson(formData);
        // Only a copy with the password masked is logged; the real JSON is in jsonStr.
        Debug.LogError("发送的Json：" + JsonMapper.ToJson(new Root { email = formData.email, password = "***" }));
        var webRequest = new UnityWebRequest(postUrl, "POST");
        // The body is UTF-8 bytes handed to UploadHandlerRaw, and the header marks it as JSON.
        byte[] jsonBytes = System.Text.Encoding.UTF8.GetBytes(jsonStr);
        webRequest.uploadHandler = new UploadHandlerRaw(jsonBytes);
        webRequest.downloadHandler = new DownloadHandlerBuffer();
        webRequest.SetRequestHeader("Content-Type", "application/json");
        yield return webRequest.SendWebRequest();
        if (webRequest.isHttpError || webRequest.isNetworkError) {
            Debug.LogError("网络错误："+webRequest.error);
        } else {
            // Show results as text
            var jsonData = JsonMapper.ToObject(webRequest.downloadHandler.text);
            Debug.LogError(jsonData.IsObject && jsonData.ContainsKey("msg") ? jsonData["msg"] : null);
            dayin.text = jsonData.ToString();
            if (jsonData["msg"].ToString() == "success")
            {
                PlayerPrefs.SetString("Token值", jsonData["token"].ToString());
                dayin.text = jsonData["token"].ToString();
                tipText.text = "1";
            }
            else
            {
                tipText.text = "登录有误请重新输入";
            }       
        }
        webRequest.Dispose();
    }

    //登录
    public void ClickLoginBut()
    {
        isClickLogin = true;
    }

    // 请求数据类
    public class Root
    {
        // 用户登录账号
        public string email { get; set; }
        // 用户登录密码
        public string password { get; set; }
    }

}
