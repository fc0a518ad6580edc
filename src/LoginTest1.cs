/*
 * A team registration screen. Start reads the register address from IP.json in StreamingAssets.
 * When Enter or the button sets the flag and all six fields are filled, Update starts PostJson,
 * which sends the fields as one JSON object. The reply's msg is checked for the success phrase,
 * and tipText shows either success or a retry prompt. Any non-empty tip clears after about three
 * seconds. If the file is missing or fails to parse, only an error is logged and postUrl stays
 * unset.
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

public class LogInTest1 : MonoBehaviour
{
    /// <summary>
    /// Set only by Start from the register entry of IP.json; both request coroutines post to it.
    /// </summary>
    private string postUrl;
    public InputField teamID; //队号
    public InputField jingSaiXuKe;//用户许可证编号
    public InputField teamXuKeID;//团队许可证编号
    public InputField userName;//用户名字
    public InputField emailNum;//邮箱
    public InputField passWordNum;//密码
    public Text tipText;
    public Text dayin;
    private bool isClickLogin;
    void Start()
    {
        string path = Path.Combine(Application.streamingAssetsPath, "IP.json");

        if (File.Exists(path))
        {
            // Any read or parse exception is logged and swallowed, so the screen still runs but
            // has no address.
            try
            {
                // 读取JSON文本
                string jsonText = File.ReadAllText(path);

                // 反序列化为类实例
                UrlData urlData = JsonMapper.ToObject<UrlData>(jsonText);

                // 获取指定参数
                postUrl = urlData.register;
                

                Debug.Log("当前注册地址：" + urlData.register);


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
            // Every field must be non-empty; text made only of spaces still passes this check.
            if (teamID.text != "" && jingSaiXuKe.text != "" && teamXuKeID.text != ""&& userName.text != ""&& emailNum.text != ""&& passWordNum.text != "")
            {
                StartCoroutine(PostJson());

                isClickLogin = false;
            }
            else
            {
                tipText.text = "输入框内不能为空";
                isClickLogin = false;
            }

        }
        // The same three-second clearing applies to the empty-field warning and to both reply
        // messages.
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
    /// A form-encoded counterpart to PostJson, with the same field names and the same reply
    /// handling.
    /// </summary>
    IEnumerator PostForm(){
        WWWForm wwwForm = new WWWForm ();
        wwwForm.AddField("team_order",teamID.text);
        wwwForm.AddField("license1",jingSaiXuKe.text);
        wwwForm.AddField("license2",teamXuKeID.text);
        wwwForm.AddField("name",userName.text);
        wwwForm.AddField("email", emailNum.text);
        wwwForm.AddField("password",passWordNum.text);
        UnityWebRequest request = UnityWebRequest.Post(postUrl, wwwForm); 
		yield return request.SendWebRequest();  
	    if (request.isHttpError || request.isNetworkError) {
		    Debug.LogError("网络错误："+request.error);
	    } else {
         // Show results as text
		    var jsonData = JsonMapper.ToObject(request.downloadHandler.text);
		    Debug.Log(jsonData["msg"]);
		    // Success is a substring match, so any msg that contains the success phrase counts as
		    // registered.
		    if (jsonData["msg"].ToString().Contains("注册成功")){
			    tipText.text = "注册成功";
		    }
		    else{
			    tipText.text = "请重新输入";
		    }
	    }
    }
    

    IEnumerator PostJson()
    {
        // JsonMapper uses Root's property names as the JSON keys: team_order, license1, license2,
        // name, email and password.
        var formData = new Root
        {
            team_order = teamID.text,   // 团队编号
            license1 = jingSaiXuKe.text,   // 个人编号
            license2 = teamXuKeID.text,   // 队伍编号
            name = userName.text,   // 用户名
            email = emailNum.text,      // 邮箱
            password = passWordNum.text,  // 密码
        }; 
        
        string jsonStr = JsonMapper.ToJson(formData);
        // The logged copy replaces the password with asterisks, so the real value is not printed.
        // It goes through LogError, so it appears as an error in the console.
        Debug.LogError("发送的Json：" + JsonMapper.ToJson(new Root
        {
            team_order = formData.team_order,
            license1 = formData.license1,
            license2 = formData.license2,
            name = formData.name,
            email = formData.email,
            password = "***",
        }));
        // UploadHandlerRaw takes raw bytes, so the JSON is encoded as UTF-8, and the Content-Type
        // header marks the body as JSON.
        byte[] jsonBytes = System.Text.Encoding.UTF8.GetBytes(jsonStr);
        var request = new UnityWebRequest(postUrl, "POST");
        request.uploadHandler = new UploadHandlerRaw(jsonBytes);
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");

        yield return request.SendWebRequest();
        if (request.isHttpError || request.isNetworkError)
        {
            Debug.LogError("网络错误：" + request.error);
        }
        else
        {
            // Show results as text
            var jsonData = JsonMapper.ToObject(request.downloadHandler.text);
            Debug.Log(jsonData["msg"]);
            if (jsonData["msg"].ToString().Contains("注册成功"))
            {
                tipText.text = "注册成功";
            }
            else
            {
                tipText.text = "请重新输入";
            }
        }
        // Releases the request after its reply has been read.
        request.Dispose();
    }

    //注册
    public void ClickLoginBut()
    {
        isClickLogin = true;
    }

    // 请求数据类
    public class Root
    {
        // 团队编号 
        public string team_order { get; set; }
        // 个人编号 
        public string license1 { get; set; }
        // 队伍编号 
        public string license2 { get; set; }
        // 用户名 
        public string name { get; set; }
        // 邮箱 
        public string email { get; set; }
        // 密码 
        public string password { get; set; }
    }

}
